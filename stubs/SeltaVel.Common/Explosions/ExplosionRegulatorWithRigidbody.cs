// Replacement for the framework's ExplosionRegulatorWithRigidbody, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Explosions
{
	/// <summary>
	/// An explosion regulator for a single rigidbody.
	/// </summary>
	public class ExplosionRegulatorWithRigidbody : ExplosionRegulator
	{
		private readonly Rigidbody _rigidbody;

		public ExplosionRegulatorWithRigidbody(Rigidbody rigidbody)
		{
			_rigidbody = rigidbody;
		}

		public override float UnityMass
		{
			get
			{
				return _rigidbody != null ? _rigidbody.mass : 0f;
			}
		}

		public override Vector3 OurPosition(Vector3 explosionPosition)
		{
			return _rigidbody != null ? _rigidbody.position : explosionPosition;
		}

		protected override void Apply(float scaling)
		{
			if (_rigidbody == null)
			{
				return;
			}
			foreach (ExplosionForce force in Forces)
			{
				_rigidbody.AddForce(force.Direction * force.ForceMagnitudeAtPosition * scaling, ForceMode.Impulse);
			}
		}
	}
}
