// Replacement for the framework's IAiTargetGetter, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Ai.Targetting
{
	public interface IAiTargetGetter
	{
	}
}
