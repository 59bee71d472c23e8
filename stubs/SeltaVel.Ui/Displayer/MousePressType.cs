// Replacement for the framework's MousePressType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	public enum MousePressType
	{
		Test
	}
}
