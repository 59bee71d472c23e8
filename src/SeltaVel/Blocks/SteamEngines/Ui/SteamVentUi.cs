/*
 * Opens the vent settings window at left-hand size, adding the shared steam tabs for the vent's
 * stats followed by a SteamVentTab.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	internal class SteamVentUi : ConsoleUi<SteamVent>
	{
		public SteamVentUi(SteamVent focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamVentUi._locFile.Get("WindowTitle", "Vent settings", true), WindowSizing.GetLhs());
			SteamCommonUi.AddSteamTabs(consoleWindow, this._focus.Stats, new SteamVentTab(consoleWindow, this._focus));
			return consoleWindow;
		}

		public static ILocFile _locFile = Loc.GetFile("LastCompilation_SteamVentUI");
	}
}
