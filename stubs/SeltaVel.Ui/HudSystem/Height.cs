// Replacement for the framework's Height, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>The heights a HUD element can be made to keep.</summary>
	public enum Height
	{
		Standard,
		KeyHeight,
		Small3,
		Three
	}
}
