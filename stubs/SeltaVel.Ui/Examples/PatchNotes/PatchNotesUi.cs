// Replacement for the framework's PatchNotesUi, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;

namespace SeltaVel.Ui.Examples.PatchNotes
{
	/// <summary>A console GUI listing the entries of the change log, one line each.</summary>
	public class PatchNotesUi : ConsoleUi<ConfigurationManagement>
	{
		public PatchNotesUi(ConfigurationManagement focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Release notes", WindowSizing.GetCentralLarge());
			foreach (Change change in _focus.GetSelected())
			{
				string line = string.Format("[{0}] {1}: {2}", change.Version, change.Tag, change.Description);
				window.Screen.CreateStandardSegment().AddInterpretter(SubjectiveDisplay<ConfigurationManagement>.Quick(_focus, c => line));
			}
			return window;
		}
	}
}
