// Replacement for the framework's BasicOptions, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Modes
{
	public class BasicOptions
	{
	}
}
