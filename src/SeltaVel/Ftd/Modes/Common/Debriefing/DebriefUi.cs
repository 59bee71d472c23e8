/*
 * Console UI for a Debrief. It registers itself on the focus, pauses both normal and multiplayer
 * play, and ignores Escape. BuildInterface opens a large central window titled Victory or Defeat,
 * with its close, store-for-later and text-prompt controls hidden. The window gets the debrief tab
 * and a leaderboard tab, and the leaderboard tab is only built when Steam is initialised and the
 * Debrief has a leaderboard.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Modes.Common.Debriefing
{
	public class DebriefUi : ConsoleUi<Debrief>
	{
		public DebriefUi(Debrief focus) : base(focus)
		{
			// Gives the Debrief a back-reference to the UI that displays it.
			focus.Ui = this;
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.PausesPlay = true;
			base.GuiSettings.PausesMultiplayerPlay = true;
		}

		/// <summary>
		/// Left empty so that Escape does not dismiss the debrief.
		/// </summary>
		public override void EscapePressed()
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, this._focus.WeWon ? _locFile.Get("Area_Victory", "Victory!", true) : _locFile.Get("Area_Defeat", "Defeat!", true), WindowSizing.GetCentralLarge());
			consoleWindow.DisplayCloseButton = false;
			consoleWindow.DisplayStoreForLaterButton = false;
			consoleWindow.DisplayTextPrompt = false;
			// When the leaderboard tab is not built, it stays null and that null is still passed
			// in the tab array.
			LeaderboardTab leaderboardTab = null;
			if (SteamWrapper.Initialized && _focus.leaderboard != null)
			{
				LeaderboardTabSubject sub = new LeaderboardTabSubject(this._focus.leaderboard);

				leaderboardTab = new LeaderboardTab(consoleWindow, sub, HeadingType.Full);
			}
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new DebriefTab(consoleWindow, this._focus), leaderboardTab
			});
			return consoleWindow;
		}

		public static ILocFile _locFile = Loc.GetFile("Common_StoryMissionDebriefGUI");
	}
}
