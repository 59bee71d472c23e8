// Replacement for the framework's ICastableEntity, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.GridCasts.Interfaces
{
	public interface ICastableEntity
	{
	}
}
