// Replacement for the framework's IEnvironmentWeather, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Environments.Specifications
{
	public interface IEnvironmentWeather
	{
	}
}
