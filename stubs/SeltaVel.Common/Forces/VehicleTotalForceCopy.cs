// Replacement for the framework's VehicleTotalForceCopy, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// The total force and torque to apply to a vehicle's rigidbody, copied so that it can be
	/// applied later on the main thread.
	/// </summary>
	public class VehicleTotalForceCopy
	{
		public VehicleTotalForceCopy(Vector3 force, Vector3 torque)
		{
			Force = force;
			Torque = torque;
		}

		public Vector3 Force { get; private set; }

		public Vector3 Torque { get; private set; }
	}
}
