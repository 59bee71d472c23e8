// Replacement for the framework's ILowLodsRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Colliders
{
	public interface ILowLodsRestricted
	{
	}
}
