// Replacement for the framework's IConsoleUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A console GUI as other code sees it.</summary>
	public interface IConsoleUi
	{
		bool ActivateGui(GuiActivateType activateType = GuiActivateType.Standard);

		void DeactivateGui(GuiDeactivateType deactivateType = GuiDeactivateType.Standard);

		void TriggerRebuild();

		bool OnBeforeWindowClose();

		void WindowClosed(ConsoleWindow window);

		/// <summary>The windows the GUI has open.</summary>
		List<ConsoleWindow> Windows { get; }
	}
}
