// Replacement for the framework's IFlagState, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.StatusChecking
{
	public interface IFlagState
	{
	}
}
