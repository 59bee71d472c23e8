/*
 * A Unity MonoBehaviour with empty lifecycle hooks and small methods that produce random floats,
 * sum them, walk a list and build Projectile objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace SeltaVel.LearningToCode
{
	internal class Learning : MonoBehaviour
	{
		private void Update()
		{
		}

		private void FixedUpdate()
		{
		}

		private void Awake()
		{
		}

		private void Start()
		{
		}

		public void AMethod()
		{
		}

		public float AMethodReturningANumber()
		{
			float testFloat = 5256.01f;
			double testDouble = 5256.01d;
			int testInt = 5256;
			float anAccuracy = 11f;

			var r = new System.Random(1541);
			int x = r.Next(0, 100);

			int y = UnityEngine.Random.Range(0, 100);
			float z = UnityEngine.Random.Range(0f, 100f);

			// UnityEngine.Random.Range with float bounds can return any value from 0 to 100, both
			// ends included; the other locals are not used in the result.
			return z;
		}

		public float AMethodWithAForloop()
		{
			// this returns a pile of random numbers
			float counter = 0;
			// Adds 100 values from AMethodReturningANumber, so the sum lies between 0 and 10000.
			for (int hello = 0; hello < 100; hello++)
			{
				float r = AMethodReturningANumber();
				counter += r;
			}
			return counter;
		}

		public void Display()
		{
            Console.WriteLine(AMethodWithAForloop());
		}

		public void UsingLists()
		{
			List<float> numbersForAdding = new List<float>();
			numbersForAdding.Add(1);
			numbersForAdding.Add(2);

			float previousFloat = 0;
			float addedNumbers = 0;

			// Each number is multiplied by the one before it; for the list [1, 2] this gives 0·1 +
			// 1·2 = 2.
			foreach (var number in numbersForAdding)
			{
				addedNumbers += number * previousFloat;
				previousFloat = number;
			}
		}

		public void FireAll()
		{
			Fire(5);
		}

		public void Fire(int numberOfTimesToFire)
		{
			for (int i = 0; i < 5; i++)
			{
				Vector3 directionToFireProjectile = Vector3.forward;
				// Disperse returns its first argument unchanged, so each projectile points along
				// Vector3.forward.
				Vector3 dispersedVector = Disperse(directionToFireProjectile, Vector3.right, Vector3.down, 5f);
				Projectile proj = new Projectile(dispersedVector);
			}
		}

		private Vector3 Disperse(Vector3 vector, Vector3 windDirection, Vector3 gravity, float inaccuracyDegrees)
		{
			return vector;
		}
	}

	internal class Projectile
	{
		private Vector3 _direction;

		public Projectile(Vector3 direction)
		{
			_direction = direction;
		}
	}
}
