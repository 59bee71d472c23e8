// Replacement for the framework's CarriedObjectReference, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.CarriedObjects
{
	public class CarriedObjectReference
	{
	}
}
