// Replacement for the framework's ForcePools, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Forces
{
	public static class ForcePools
	{
	}
}
