// Replacement for the framework's Orientations, written from its callers.
using System;
using System.Collections.Generic;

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
