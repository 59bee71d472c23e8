// Replacement for the framework's IVehicleForce, written from its callers.
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// One force asked of a vehicle for one fixed update.
	/// </summary>
	public interface IVehicleForce
	{
		Vector3 Force { get; }
		enumForceType Type { get; }
		Vector3 GetGlobalPosition(object gameObject, Vector3 localCentreOfMass);
	}
}
