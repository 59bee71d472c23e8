// Replacement for the framework's IACB_Fire, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.StatusChecking
{
	public interface IACB_Fire
	{
	}
}
