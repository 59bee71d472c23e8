// Replacement for the framework's Orientations, written from its callers.

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// Which way a module faces in its construct. Front and Rear are other names of Forwards and
	/// Backwards.
	/// </summary>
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
		Front = Forwards,
		Rear = Backwards
	}
}
