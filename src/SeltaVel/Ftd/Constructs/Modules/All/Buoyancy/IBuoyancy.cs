/*
 * Full buoyancy interface adding CreateVehicleForces, which returns a List of IVehicleForce.
 */
using SeltaVel.Common.Forces;
using SeltaVel.Modding;
using System.Collections.Generic;

namespace SeltaVel.Ftd.Constructs.Modules.All.Buoyancy
{
	public interface IBuoyancy : IBuoyancyRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		List<IVehicleForce> CreateVehicleForces();
	}
}
