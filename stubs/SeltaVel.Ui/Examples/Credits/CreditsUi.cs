// Replacement for the framework's CreditsUi, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;

namespace SeltaVel.Ui.Examples.Credits
{
	/// <summary>A console GUI showing a credit list: each section's title, then its names.</summary>
	public class CreditsUi : ConsoleUi<CreditList>
	{
		public CreditsUi(CreditList focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Credits", WindowSizing.GetCentralLarge());
			foreach (KeyValuePair<string, string[]> section in _focus.Sections)
			{
				string text = section.Key + ": " + string.Join(", ", section.Value);
				window.Screen.CreateStandardSegment().AddInterpretter(SubjectiveDisplay<CreditList>.Quick(_focus, c => text));
			}
			return window;
		}
	}
}
