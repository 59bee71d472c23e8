// Replacement for the framework's RemovalType, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.CarriedObjects
{
	public enum RemovalType
	{
		Destroy
	}
}
