// Replacement for the framework's IChangeEventsRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.ChangeEvents
{
	public interface IChangeEventsRestricted
	{
	}
}
