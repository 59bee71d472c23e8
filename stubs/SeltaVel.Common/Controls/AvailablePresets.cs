// Replacement for the framework's AvailablePresets, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls
{
	public enum AvailablePresets
	{
		ScaleFrom0_25,
		CosOfAngleFromStart,
		PropulsionPower,
		Standard
	}
}
