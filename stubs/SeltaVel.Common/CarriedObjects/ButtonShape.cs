// Replacement for the framework's ButtonShape, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.CarriedObjects
{
	public class ButtonShape
	{
	}
}
