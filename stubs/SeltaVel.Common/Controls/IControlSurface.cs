// Replacement for the framework's IControlSurface, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls
{
	public interface IControlSurface
	{
	}
}
