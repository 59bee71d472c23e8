// Replacement for the framework's ILowLods, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Colliders
{
	public interface ILowLods
	{
	}
}
