// Replacement for the framework's ArrowColor, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.CarriedObjects
{
	public enum ArrowColor
	{
		green,
		red,
		white,
		White,
		Blue
	}
}
