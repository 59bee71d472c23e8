// Replacement for the framework's IControlRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Controls
{
	public interface IControlRestricted
	{
	}
}
