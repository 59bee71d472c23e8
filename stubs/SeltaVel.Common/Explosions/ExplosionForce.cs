// Replacement for the framework's ExplosionForce, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Explosions
{
	/// <summary>
	/// The push of one explosion on an object: its direction and its size where the object is.
	/// </summary>
	public class ExplosionForce
	{
		public ExplosionForce(Vector3 direction, float forceMagnitudeAtPosition)
		{
			Direction = direction;
			ForceMagnitudeAtPosition = forceMagnitudeAtPosition;
		}

		public Vector3 Direction { get; private set; }

		public float ForceMagnitudeAtPosition { get; private set; }
	}
}
