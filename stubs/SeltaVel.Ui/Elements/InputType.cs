// Replacement for the framework's InputType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Elements
{
	// None first: a button that was not used reads as 0 (LoadVehicleUi tests DisplayButton(...) != 0).
	public enum InputType
	{
		None,
		Left,
		Null,
		Lmb,
		LeftClick,
		Right,
		RightClick,
		MouseClick,
		Normal,
		PrimaryAction,
		DOWN_RIGHT,
		Clicked
	}
}
