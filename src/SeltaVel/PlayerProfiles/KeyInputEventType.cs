namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Which moment of a key press a key-map query asks about. Several names say the same thing;
	/// they are kept because different parts of the game were written with different names.
	/// </summary>
	public enum KeyInputEventType
	{
		/// <summary>The key went down this frame.</summary>
		Pressed,

		/// <summary>The key is down this frame, however long it has been.</summary>
		Held,

		/// <summary>The key came up this frame.</summary>
		KeyUp,

		/// <summary>The press ends: the key came up this frame (Q read so: a short press, or one held to open the overlay).</summary>
		Down = KeyUp,
		DownThisFrame = Pressed,
		OnDown = Pressed,
		OnPressed = Pressed,
		KeyPress = Pressed,
		IsHeld = Held,
		Released = KeyUp
	}
}
