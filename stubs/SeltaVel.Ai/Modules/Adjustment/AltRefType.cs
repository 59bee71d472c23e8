// Replacement for the framework's AltRefType, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Ai.Modules.Adjustment
{
	public enum AltRefType
	{
		DynamicAboveWater,
		Sea,
		LandOverWater,
		PhysicalWorldAboveWater,
		Air
	}
}
