/*
 * Opens the valve settings window, sized for the left-hand side, with the shared steam tabs for
 * the valve's stats and a SteamValveTab for its pressure settings. Unlike the turbine window, it
 * leaves the GUI settings at their base defaults.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.SteamEngines.Valves;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	internal class SteamValveUi : ConsoleUi<SteamValve>
	{
		public SteamValveUi(SteamValve focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamValveUi._locFile.Get("WindowTitle", "Valve settings", true), WindowSizing.GetLhs());
			SteamCommonUi.AddSteamTabs(consoleWindow, this._focus.Stats, new SteamValveTab(consoleWindow, this._focus));
			return consoleWindow;
		}

		public static ILocFile _locFile = Loc.GetFile("LastCompilation_SteamValveUI");
	}
}
