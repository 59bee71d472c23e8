// Replacement for the framework's ExplosionRegulator, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Common.Explosions
{
	/// <summary>
	/// Works out the push of an explosion on an object, falling off linearly to nothing at the edge
	/// of the blast, and applies the pushes gathered so far, scaled down so that they never change
	/// the object's speed by more than MaxVelocityChange at once.
	/// </summary>
	public abstract class ExplosionRegulator : IExplosionRegulator
	{
		public const float MaxVelocityChange = 10f;

		protected readonly List<ExplosionForce> Forces = new List<ExplosionForce>();

		public abstract float UnityMass { get; }

		public abstract Vector3 OurPosition(Vector3 explosionPosition);

		protected abstract void Apply(float scaling);

		public void AddExplosiveForce(float force, Vector3 position, float radius)
		{
			Vector3 offset = OurPosition(position) - position;
			float distance = offset.magnitude;
			if (radius <= 0f || distance >= radius)
			{
				return;
			}
			Vector3 direction = distance > 0.0001f ? offset / distance : Vector3.up;
			Forces.Add(new ExplosionForce(direction, force * (1f - distance / radius)));
			float total = 0f;
			foreach (ExplosionForce f in Forces)
			{
				total += f.ForceMagnitudeAtPosition;
			}
			float scaling = total > 0f ? Math.Min(1f, MaxVelocityChange * Math.Max(UnityMass, 0f) / total) : 1f;
			Apply(scaling);
			Forces.Clear();
		}

		public void DisposeOf()
		{
			Forces.Clear();
		}
	}
}
