/*
 * Opens the console window for a steam crank transmission. It creates a left-hand-sized window,
 * and SteamCommonUi fills it with the shared steam tabs from the transmission's Stats, plus a
 * SteamTransmissionTab for the transmission itself.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamCrankTransmissionUi : ConsoleUi<SteamCrankTransmission>
	{
		static SteamCrankTransmissionUi()
		{
			SteamCrankTransmissionUi._locFile = Loc.GetFile("Steam_Crank_TransmissionUI");
		}

		public SteamCrankTransmissionUi(SteamCrankTransmission focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamCrankTransmissionUi._locFile.Get("WindowTitle", "Transmission settings", true), WindowSizing.GetLhs());
			SteamCommonUi.AddSteamTabs(consoleWindow, this._focus.Stats, new SteamTransmissionTab(consoleWindow, this._focus));
			return consoleWindow;
		}

		public static ILocFile _locFile;
	}
}
