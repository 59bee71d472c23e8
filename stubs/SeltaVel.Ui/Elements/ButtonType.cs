// Replacement for the framework's ButtonType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Elements
{
	public enum ButtonType
	{
		OnPress,
		OnRelease,
		STANDARD,
		INSTANT
	}
}
