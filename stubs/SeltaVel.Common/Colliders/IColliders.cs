// Replacement for the framework's IColliders, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Colliders
{
	public interface IColliders
	{
	}
}
