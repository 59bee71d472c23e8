// Replacement for the framework's enumGUISwapSets, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	public enum enumGUISwapSets
	{
		Shared,
		construction
	}
}
