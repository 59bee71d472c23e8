// Replacement for the framework's VehicleForces, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Forces
{
	public class VehicleForces
	{
	}
}
