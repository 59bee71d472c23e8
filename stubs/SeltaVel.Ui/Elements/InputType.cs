// Replacement for the framework's InputType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Elements
{
	public enum InputType
	{
		Left,
		Null,
		Lmb,
		None,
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
