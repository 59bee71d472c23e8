// Replacement for the framework's ILore, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Lore
{
	public interface ILore
	{
	}
}
