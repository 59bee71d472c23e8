// Replacement for the framework's MouseButton, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	public enum MouseButton
	{
		Right
	}
}
