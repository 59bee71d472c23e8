// Replacement for the framework's IVehicleForces, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Forces
{
	public interface IVehicleForces
	{
	}
}
