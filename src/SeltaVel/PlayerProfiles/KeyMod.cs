using System;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The modifier keys a binding needs held together with its key.
	/// </summary>
	[Flags]
	public enum KeyMod
	{
		None = 0,
		Shift = 1,
		Ctrl = 2,
		Alt = 4,
		NONE = None
	}
}
