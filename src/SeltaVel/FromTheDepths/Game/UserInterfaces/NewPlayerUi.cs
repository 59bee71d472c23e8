/*
 * Shows a modal window that asks a new player for a profile name and then creates the profile. The
 * text input writes the name into the NewPlayer focus. The create button reads that same name for
 * its label and, when clicked, calls CreatePlayer and closes the window. The create button and an
 * invalid-name message take turns appearing, depending on whether the focus reports the name as
 * okay.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using System;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class NewPlayerUi : ConsoleUi<NewPlayer>
	{
		public static ILocFile _locFile;
		static NewPlayerUi()
		{
			NewPlayerUi._locFile = Loc.GetFile("Menu_Profiles_NewPlayerUI");
		}
		public NewPlayerUi(NewPlayer focus) : base(focus)
		{
		}
		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.PausesPlay = true;
			base.GuiSettings.ApplyBlur = true;
		}
		/// <summary>
		/// The body is empty, so pressing Escape does nothing here.
		/// </summary>
		public override void EscapePressed()
		{
		}
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, NewPlayerUi._locFile.Get("WindowTitle", "Welcome to From the Depths- let's make a new profile for you.", true), WindowSizing.GetCentralSmall());
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			// With the close and store-for-later buttons also hidden, the create button is the
			// only way out that this window offers.
			consoleWindow.DisplayCloseButton = false;
			ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment((InsertPosition)0);
			screenSegmentStandard.AddInterpretter<Blank>(new Blank(0f));
			screenSegmentStandard.AddInterpretter<TextInput<NewPlayer>>(new TextInput<NewPlayer>(this._focus, M.m<NewPlayer>((NewPlayer I) => I.NewPlayerName), M.m<NewPlayer>(NewPlayerUi._locFile.Get("Input_Profile", "<i>Profile name:</i>", true)), M.m<NewPlayer>(new SeltaVel.Ui.Tips.ToolTip(NewPlayerUi._locFile.Get("Input_Profile_Tip", "Select a name for your new profile", true), 200f)), delegate(NewPlayer I, string s)
			{
				I.NewPlayerName = s;
			}, null, delegate(string s)
			{
				// This delegate passes the input through CleanStringNoSpaces and then
				// ShortenString with a limit of 16, so the value it returns is capped at 16
				// characters.
				s = Core.Help.Strings.CleanStringNoSpaces(s);
				s = Core.Help.Strings.ShortenString(s, 16, "");
				return s;
			}, (NewPlayer I, string s) => null, Array.Empty<string>()));
			screenSegmentStandard.AddInterpretter<Blank>(new Blank(0f));
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = consoleWindow.Screen.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SqueezeSides = true;
			screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<NewPlayer>>(new SubjectiveButton<NewPlayer>(this._focus, M.m<NewPlayer>((NewPlayer I) => NewPlayerUi._locFile.Format("Button_CreateProfile", "     Create profile <i>\"{0}\"</i>     ", new object[]
			{
				I.NewPlayerName
			})), M.m<NewPlayer>(new SeltaVel.Ui.Tips.ToolTip(NewPlayerUi._locFile.Get("Button_CreateProfile_Tip", "Create a new profile", true), 200f)), null, delegate(NewPlayer I)
			{
				I.CreatePlayer();
				// The profile is created first, and the window closes only after CreatePlayer
				// returns.
				base.DeactivateGui(0);
			}, Array.Empty<string>())).SetConditionalDisplayFunction(() => _focus.IsNameOkay());
			screenSegmentStandardHorizontal.AddInterpretter<StringDisplay>(StringDisplay.Quick(NewPlayerUi._locFile.Get("Display_Invalid", "Invalid name- perhaps it already exists?", true))).SetConditionalDisplayFunction(() => !_focus.IsNameOkay());
			consoleWindow.Screen.CreateSpace(0);
			return consoleWindow;
		}
	}
}
