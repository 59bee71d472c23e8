// Replacement for the framework's PropulsionRequestType, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls
{
	public enum PropulsionRequestType
	{
		Axial,
		Default,
		Local,
		ControlSurface,
		Control,
		Stabilisation,
		Actual
	}
}
