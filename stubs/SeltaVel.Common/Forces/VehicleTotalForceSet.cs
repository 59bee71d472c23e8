// Replacement for the framework's VehicleTotalForceSet, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// A total force and torque on a vehicle.
	/// </summary>
	public class VehicleTotalForceSet
	{
		public Vector3 Force { get; set; }

		public Vector3 Torque { get; set; }

		public void Clear()
		{
			Force = Vector3.zero;
			Torque = Vector3.zero;
		}
	}
}
