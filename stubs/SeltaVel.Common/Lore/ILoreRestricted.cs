// Replacement for the framework's ILoreRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Lore
{
	public interface ILoreRestricted
	{
	}
}
