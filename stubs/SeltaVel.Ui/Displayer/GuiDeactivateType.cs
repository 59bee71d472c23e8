// Replacement for the framework's GuiDeactivateType, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	public enum GuiDeactivateType
	{
		Code,
		Destroy,
		Requested,
		st_Left,
		closed,
		ByScript,
		ByPlayer,
		Fade,
		Standard,
		OnDeactivate,
		NextFrame,
		Deactivate,
		Default,
		Clean,
		Immediate,
		Self,
		DefNotForced,
		Forced,
		GuiDeactivation
	}
}
