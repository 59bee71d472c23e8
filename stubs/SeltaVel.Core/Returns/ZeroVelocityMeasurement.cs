// Replacement for the framework's ZeroVelocityMeasurement (the velocity of something that does not move), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public class ZeroVelocityMeasurement : IVelocityMeasurement
	{
		public Vector3 Velocity => Vector3.zero;

		public Vector3 Measure()
		{
			return Vector3.zero;
		}

		public void Prime(Vector3 velocity)
		{
		}
	}
}
