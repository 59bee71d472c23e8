// Replacement for the framework's IHasPropulsion, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.StatusChecking
{
	public interface IHasPropulsion
	{
	}
}
