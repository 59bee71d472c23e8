using System;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	/// <summary>
	/// What a simple projectile weapon fires: damage, armour piercing, muzzle speed with its random
	/// spread in per cent (SpeedError as a fraction) and the aiming spread in degrees (Accuracy).
	/// </summary>
	public class WeaponConfig
	{
		[ThreadStatic]
		private static System.Random _random;

		public float KineticDamage { get; set; }

		public float ArmourPiercing { get; set; }

		public float Speed { get; set; }

		/// <summary>
		/// Largest fraction by which a shot's speed differs from Speed, either way.
		/// </summary>
		public float SpeedError { get; set; }

		/// <summary>
		/// Largest angle in degrees between a shot and the aimed direction.
		/// </summary>
		public float Accuracy { get; set; }

		public WeaponConfig DeepCopy()
		{
			return new WeaponConfig
			{
				KineticDamage = KineticDamage,
				ArmourPiercing = ArmourPiercing,
				Speed = Speed,
				SpeedError = SpeedError,
				Accuracy = Accuracy
			};
		}

		/// <summary>
		/// Velocity of one shot fired along direction from something moving at
		/// inheritedVelocity: the direction is spread by up to Accuracy degrees and the speed by up
		/// to SpeedError, and speedFactor scales the speed.
		/// </summary>
		public Vector3 GetVelocityVector(Vector3 direction, Vector3 inheritedVelocity, float speedFactor = 1f)
		{
			Vector3 aimed = direction.normalized;
			if (Accuracy > 0f)
			{
				Vector3 side = Vector3.Cross(aimed, Mathf.Abs(aimed.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
				Vector3 axis = Quaternion.AngleAxis(Range(0f, 360f), aimed) * side;
				aimed = Quaternion.AngleAxis(Range(0f, Accuracy), axis) * aimed;
			}
			return aimed * ShotSpeed(speedFactor) + inheritedVelocity;
		}

		/// <summary>
		/// As GetVelocityVector for a direction the caller has already spread, so only the speed
		/// varies.
		/// </summary>
		public Vector3 GetVelocityVectorNormalized(Vector3 direction, Vector3 inheritedVelocity, float speedFactor = 1f)
		{
			return direction.normalized * ShotSpeed(speedFactor) + inheritedVelocity;
		}

		private float ShotSpeed(float speedFactor)
		{
			return Speed * speedFactor * (1f + Range(-SpeedError, SpeedError));
		}

		private static float Range(float min, float max)
		{
			if (_random == null)
			{
				_random = new System.Random(Guid.NewGuid().GetHashCode());
			}
			return min + (float)_random.NextDouble() * (max - min);
		}
	}
}
