// Replacement for the framework's ColorChange, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	public enum ColorChange
	{
		Others,
		Selected,
		Red,
		Default,
		White,
		ToEnabled,
		ToDisabled
	}
}
