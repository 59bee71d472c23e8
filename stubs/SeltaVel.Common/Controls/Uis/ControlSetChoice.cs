// Replacement for the framework's ControlSetChoice, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls.Uis
{
	public enum ControlSetChoice
	{
		WaterOnly,
		AirOnly,
		Fortress,
		Complex,
		Thruster,
		SpinBlock
	}
}
