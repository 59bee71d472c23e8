// Replacement for the framework's ICastableParent, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.GridCasts.Interfaces
{
	public interface ICastableParent
	{
	}
}
