// Replacement for the framework's MouseOverGuiElementStatus, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	/// <summary>
	/// Whether the mouse is over a GUI element: no element (the game's world is under it) or over one (a click or the
	/// wheel belongs to that element). The callers name the second state in many ways; each is that one value.
	/// </summary>
	public enum MouseOverGuiElementStatus
	{
		NoElement = 0,
		OverGui = 1,
		callGuiActive = OverGui,
		Over = OverGui,
		On = OverGui,
		MouseOverElement = OverGui,
		MouseOverGui = OverGui,
		HoveringOverGuiElement = OverGui,
		MouseOverGUI = OverGui,
		NotSelectable = OverGui,
		DontAffectCamera = OverGui,
		GUI = OverGui,
		YesMouseIsOverAGui = OverGui,
		yes = OverGui
	}
}
