// Replacement for the framework's Positioning, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	public enum Positioning
	{
		Left,
		Absolute,
		Immovable,
		UnderParent
	}
}
