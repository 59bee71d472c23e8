// Replacement for the framework's ColliderProfile, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Colliders
{
	public class ColliderProfile
	{
	}
}
