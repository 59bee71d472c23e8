// Replacement for the framework's ThrowAwayGui, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A GUI with no subject, dropped when closed.</summary>
	public abstract class ThrowAwayGui : GuiAbstractBase
	{
	}
}
