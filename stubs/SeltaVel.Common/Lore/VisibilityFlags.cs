// Replacement for the framework's VisibilityFlags, written from its callers.
using System;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// When a lore label may be seen.
	/// </summary>
	[Flags]
	public enum VisibilityFlags
	{
		None = 0,
		AlwaysForTeam = 1,
		DestroyedOnly = 2,
		Always = 4
	}
}
