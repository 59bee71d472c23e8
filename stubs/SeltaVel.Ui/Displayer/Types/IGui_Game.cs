// Replacement for the framework's IGui_Game, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A GUI as the game sees it.</summary>
	public interface IGui_Game
	{
		bool MenuActive { get; }

		/// <summary>Told by the displayer when it shows the GUI.</summary>
		void OnActivateGui();

		/// <summary>Told by the displayer when it hides the GUI.</summary>
		void OnDeactivateGui();

		/// <summary>Told by the displayer when Escape goes down while this is the GUI shown last.</summary>
		void EscapePressed();
	}
}
