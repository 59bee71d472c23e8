/*
 * Console UI for a steam crank gearbox, built like the boiler's. It hands a left-hand window to
 * SteamCommonUi.AddSteamTabs, with a SteamGearboxTab first and the focus's Stats for the
 * statistics tabs.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamCrankGearboxUi : ConsoleUi<SteamCrankGearbox>
	{
		static SteamCrankGearboxUi()
		{
			SteamCrankGearboxUi._locFile = Loc.GetFile("Steam_Crank_GearboxUI");
		}

		public SteamCrankGearboxUi(SteamCrankGearbox focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamCrankGearboxUi._locFile.Get("WindowTitle", "Gearbox settings", true), WindowSizing.GetLhs());
			// AddSteamTabs clears the window's screens first, so this tab and the statistics tabs
			// become its whole set of screens.
			SteamCommonUi.AddSteamTabs(consoleWindow, this._focus.Stats, new SteamGearboxTab(consoleWindow, this._focus));
			return consoleWindow;
		}

		public static ILocFile _locFile;
	}
}
