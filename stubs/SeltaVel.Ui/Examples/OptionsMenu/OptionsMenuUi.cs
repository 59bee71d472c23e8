// Replacement for the framework's OptionsMenuUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Examples.OptionsMenu
{
	/// <summary>The options menu: one window to which the games add their option screens as tabs.</summary>
	public class OptionsMenuUi : ConsoleUi<OptionsMenu>
	{
		public OptionsMenuUi(OptionsMenu focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, string.IsNullOrEmpty(suggestedName) ? "Options" : suggestedName, WindowSizing.GetCentralHuge());
			window.AllScreens.Clear();
			return window;
		}
	}
}
