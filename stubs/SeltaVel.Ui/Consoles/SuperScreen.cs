// Replacement for the framework's SuperScreen, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A screen that builds its own segments.</summary>
	public abstract class SuperScreen : ConsoleUiScreen
	{
		protected SuperScreen(ConsoleWindow window) : base(window)
		{
		}

		protected override bool BuildsItself
		{
			get { return true; }
		}
	}
}
