namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// How a key-map query treats the modifier keys (Shift, Ctrl, Alt). The modifier that is part
	/// of the binding itself (KeyDef.Mod) must always be held, except with Free.
	/// </summary>
	public enum ModifierAllows
	{
		/// <summary>No modifier beyond the binding's own may be held.</summary>
		None,

		/// <summary>Alt may also be held; Shift and Ctrl may not.</summary>
		Alt,

		/// <summary>Shift may also be held; Ctrl and Alt may not.</summary>
		AllowShift,

		/// <summary>Shift may also be held, as with AllowShift (the build mode key's reading).</summary>
		Shift,

		/// <summary>Ctrl must be held; Shift and Alt may not.</summary>
		ControlOn,

		/// <summary>Ctrl may also be held, and while it is, Shift and Alt may be too.</summary>
		CtrlAllowsAny,

		/// <summary>Any other modifiers may be held or not.</summary>
		Either,

		/// <summary>Modifiers are not looked at, not even the binding's own.</summary>
		Free
	}
}
