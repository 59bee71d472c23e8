// Replacement for the framework's IVibrationRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Vibrations
{
	public interface IVibrationRestricted
	{
	}
}
