/*
 * Builds the separator's console window, with a toggle over the separator's data and a button that
 * runs the separation. The localisation file loads once in the static constructor.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Separator
{
	public class SeparatorUi : ConsoleUi<Separator>
	{
		public SeparatorUi(Separator focus) : base(focus)
		{
		}

		static SeparatorUi()
		{
			SeparatorUi._locFile = Loc.GetFile("Misc_SeparatorUI");
		}


		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SeparatorUi._locFile.Get("WindowTitle", "Separator control", true), WindowSizing.GetCentralSmall());
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.Screen.CreateSpace(0);
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.OnCursor);
			// The lambda ignores its argument and always returns the fixed text
			// "PermanentlyRemove".
			screenSegmentStandard.AddInterpretter(Quick.Toggle<SeparatorData>(_focus.Data, (SeparatorData t) => "PermanentlyRemove"));
			screenSegmentStandard.AddInterpretter(SubjectiveButton<Separator>.Quick(_focus, SeparatorUi._locFile.Get("Button_Separate", "Separate!", true), new ToolTip(SeparatorUi._locFile.Get("Button_Separate_Tip", "Do the separation now", true), 200f), delegate(Separator I)
			{
				// The window closes only after Separate returns. If Separate throws, the window
				// stays open.
				I.Separate();
				base.DeactivateGui(GuiDeactivateType.Standard);
			}));
			consoleWindow.Screen.CreateSpace(0);
			return consoleWindow;
		}

		public static ILocFile _locFile;
	}
}
