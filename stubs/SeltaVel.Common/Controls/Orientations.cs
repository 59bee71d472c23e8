// Replacement for the framework's Orientations, written from its callers.

namespace SeltaVel.Common.Controls
{
	public enum Orientations
	{
		Up,
		Down,
		Left,
		Right,
		Forwards,
		Backwards,
		RightDown,
		LeftDown,
		NULL,
		Engine,
		All,
		Front,
		Rear
	}
}
