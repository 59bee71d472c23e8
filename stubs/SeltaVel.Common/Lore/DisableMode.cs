// Replacement for the framework's DisableMode, written from its callers.
using System;

namespace SeltaVel.Common.Lore
{
	/// <summary>
	/// How the player may put a lore label away with a key.
	/// </summary>
	[Flags]
	public enum DisableMode
	{
		None = 0,
		HideByShortcut = 1,
		DeleteByShortcut2 = 2
	}
}
