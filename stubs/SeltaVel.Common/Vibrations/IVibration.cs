// Replacement for the framework's IVibration, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Vibrations
{
	public interface IVibration
	{
	}
}
