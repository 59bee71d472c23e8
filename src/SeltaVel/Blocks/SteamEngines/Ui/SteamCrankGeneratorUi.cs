/*
 * Opens the console window for a steam crank generator. It creates a left-hand-sized window, and
 * SteamCommonUi fills it with the shared steam tabs built from the generator's Stats, plus a
 * SteamCrankGeneratorTab for the generator's own settings.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamCrankGeneratorUi : ConsoleUi<SteamCrankGenerator>
	{
		static SteamCrankGeneratorUi()
		{
			SteamCrankGeneratorUi._locFile = Loc.GetFile("Steam_Crank_GeneratorUI");
		}

		public SteamCrankGeneratorUi(SteamCrankGenerator focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamCrankGeneratorUi._locFile.Get("WindowTitle", "Generator settings", true), WindowSizing.GetLhs());
			// The tab is constructed with the same window it is added to and the same focused
			// generator.
			SteamCommonUi.AddSteamTabs(consoleWindow, this._focus.Stats, new SteamCrankGeneratorTab(consoleWindow, this._focus));
			return consoleWindow;
		}

		public static ILocFile _locFile;
	}
}
