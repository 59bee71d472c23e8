// Replacement for the framework's IWind, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Environments.Specifications
{
	public interface IWind
	{
	}
}
