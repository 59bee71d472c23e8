// Replacement for the framework's BackgroundType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	public enum BackgroundType
	{
		Frameless,
		BigWindow,
		Window,
		BlackOnScreen,
		ColouredByScreenAndMouse
	}
}
