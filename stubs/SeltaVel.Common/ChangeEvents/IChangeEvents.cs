// Replacement for the framework's IChangeEvents, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.ChangeEvents
{
	public interface IChangeEvents
	{
	}
}
