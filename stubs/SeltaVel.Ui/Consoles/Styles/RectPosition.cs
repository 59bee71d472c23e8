// Replacement for the framework's RectPosition, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Styles
{
	public enum RectPosition
	{
		CenteredUnderBar,
		TopCenter,
		TopRight,
		left,
		right,
		BottomRightHand,
		TopLeft,
		topRight,
		Middle,
		Centre,
		MiddleMiddleLow
	}
}
