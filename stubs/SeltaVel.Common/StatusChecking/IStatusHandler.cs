// Replacement for the framework's IStatusHandler, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.StatusChecking
{
	public interface IStatusHandler
	{
	}
}
