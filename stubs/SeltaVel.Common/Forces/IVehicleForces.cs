// Replacement for the framework's IVehicleForces, written from its callers.

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// Where the forces asked of a vehicle are collected.
	/// </summary>
	public interface IVehicleForces
	{
		void Add(IVehicleForce force);
	}
}
