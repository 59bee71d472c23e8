// Replacement for the framework's MouseOverGuiElementStatus, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	public enum MouseOverGuiElementStatus
	{
		OverGui,
		callGuiActive,
		Over,
		On,
		MouseOverElement,
		MouseOverGui,
		HoveringOverGuiElement,
		MouseOverGUI,
		NotSelectable,
		DontAffectCamera,
		GUI,
		NoElement,
		YesMouseIsOverAGui,
		yes
	}
}
