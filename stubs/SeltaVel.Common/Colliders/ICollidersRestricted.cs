// Replacement for the framework's ICollidersRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Colliders
{
	public interface ICollidersRestricted
	{
	}
}
