// Replacement for the framework's OnDeselectTabSource, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>Why a tab was left.</summary>
	public enum OnDeselectTabSource
	{
		OtherTabSelected,
		WindowClosed
	}
}
