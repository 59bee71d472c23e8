/*
 * Shows a modal window with one button per profile name from a PlayerSelection, plus a button to
 * create a new profile. On each late update while active, it first tries the saved default and
 * closes if that succeeds. Otherwise, if there are no profiles, it opens the new-profile window
 * and closes. Choosing a name saves it as the default, switches to it and closes the window.
 */
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class PlayerSelectionUi : ConsoleUi<PlayerSelection>
	{
		public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
		static PlayerSelectionUi()
		{
			PlayerSelectionUi._locFile = Loc.GetFile("Menu_Profiles_PlayerSelectionUI");
		}
		public PlayerSelectionUi(PlayerSelection focus) : base(focus)
		{
		}
		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.PausesPlay = true;
			base.GuiSettings.ApplyBlur = true;
		}
		public override void EscapePressed()
		{
		}
		public override void LateUpdateWhenActive()
		{
			if (this._focus.CheckForDefault())
			{
				base.DeactivateGui(0);
				return;
			}
			if (this._focus.PlayerNames.Count == 0)
			{
				// The new-profile window is stacked before this one closes, so a player with no
				// profiles goes straight to creating one.
				this._focus.OpenCreateNewProfileUi();
				base.DeactivateGui(0);
			}
		}
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, PlayerSelectionUi._locFile.Get("WindowTitle", "Select player", true), WindowSizing.GetCentralNarrowTall(0.4f));
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.DisplayCloseButton = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			consoleWindow.Screen.CreateSpace(0);
			ScreenSegmentTable screenSegmentTable = consoleWindow.Screen.CreateTableSegment(3, 30);
			screenSegmentTable.SqueezeTable = false;
			for (int i = 0; i < this._focus.PlayerNames.Count; i++)
			{
				string name = this._focus.PlayerNames[i];
				SubjectiveButton<string> subjectiveButton = screenSegmentTable.AddInterpretter<SubjectiveButton<string>>(SubjectiveButton<string>.Quick(name, name, new SeltaVel.Ui.Tips.ToolTip(PlayerSelectionUi._locFile.Get("Button_SelectThisPlayer", "Click to select this player", true), 200f), delegate(string s)
				{
					this._focus.SelectedThisPlayer(s);
					base.DeactivateGui(0);
				}));
				// The button whose name equals Highlighted is cyan and every other button is
				// white; each button's colour getter receives that button's own name.
				subjectiveButton.TextColor = M.m<string>((string I) => (I != this._focus.Highlighted) ? Color.white : Color.cyan);
			}
			// The create-profile button goes into the same table, after all the names.
			Button button = screenSegmentTable.AddInterpretter<Button>(Button.Quick(PlayerSelectionUi._locFile.Get("Button_NewProfile", "<i>Create a new profile</i>", true), new SeltaVel.Ui.Tips.ToolTip(PlayerSelectionUi._locFile.Get("Button_NewProfile_Tip", "Click here to create a new profile", true), 200f), delegate
			{
				this._focus.OpenCreateNewProfileUi();
				base.DeactivateGui(0);
			}));
			button.Color = M.m<Color>(Color.green);
			button.TextColor = M.m<Color>(Color.green);
			consoleWindow.Screen.CreateSpace(0);
			return consoleWindow;
		}
	}
}
