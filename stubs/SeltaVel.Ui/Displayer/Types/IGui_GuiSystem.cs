// Replacement for the framework's IGui_GuiSystem, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>What the GUI system tells a GUI about the GUIs around it.</summary>
	public interface IGui_GuiSystem
	{
		void FallenIntoStack();

		void RisenOutOfStack();

		void ClosureOfOtherSimultaneousUi();
	}
}
