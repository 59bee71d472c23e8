// Replacement for the framework's IVehicleForce, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Forces
{
	public interface IVehicleForce
	{
	}
}
