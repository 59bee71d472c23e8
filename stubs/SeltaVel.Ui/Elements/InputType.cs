// Replacement for the framework's InputType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Elements
{
	// How a button was used: not at all (0: LoadVehicleUi tests DisplayButton(...) != 0), a left click or a right click.
	// The callers' other names for these (from different eras of the framework) are the same values.
	public enum InputType
	{
		None,
		Left,
		Right,
		Null = None,
		Lmb = Left,
		LeftClick = Left,
		RightClick = Right,
		MouseClick = Left,
		Normal = Left,
		PrimaryAction = Left,
		DOWN_RIGHT = Right,
		Clicked = Left
	}
}
