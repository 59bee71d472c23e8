// Replacement for the framework's ChangeEffect, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.ChangeEvents
{
	public enum ChangeEffect
	{
		None,
		Ignored,
		none
	}
}
