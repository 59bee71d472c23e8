// Replacement for the framework's ICheckState, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.StatusChecking
{
	public interface ICheckState
	{
	}
}
