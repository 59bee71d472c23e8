// Replacement for the framework's BlockGroupChangeListenerWithDelayAndUpdatePeriod, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.ChangeEvents.Listeners
{
	public class BlockGroupChangeListenerWithDelayAndUpdatePeriod
	{
	}
}
