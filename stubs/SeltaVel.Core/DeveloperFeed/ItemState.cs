// Replacement for the framework's ItemState (how a developer feed item or bug report is shown), written from its callers.
using System;

namespace SeltaVel.Core.DeveloperFeed
{
	[Flags]
	public enum ItemState
	{
		Normal = 0,
		Read = 1,
		Hide = 2
	}
}
