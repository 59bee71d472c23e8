// Replacement for the framework's IOverlapObject, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.GridCasts.Interfaces
{
	public interface IOverlapObject
	{
	}
}
