/*
 * Console UI for a steam boiler. It opens a left-hand window and fills it through
 * SteamCommonUi.AddSteamTabs, with a SteamBoilerTab first and the shared statistics tabs after it
 * when the focus has Stats.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamBoilerUi : ConsoleUi<SteamBoilerController>
	{
		static SteamBoilerUi()
		{
			SteamBoilerUi._locFile = Loc.GetFile("Steam_BoilerUI");
		}

		public SteamBoilerUi(SteamBoilerController focus) : base(focus)
		{
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			// Set after the base call, so the base defaults are applied first and this value is
			// the one that remains.
			base.GuiSettings.QGui = true;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamBoilerUi._locFile.Get("WindowTitle", "Steam boiler settings", true), WindowSizing.GetLhs());
			SteamCommonUi.AddSteamTabs(consoleWindow, this._focus.Stats, new SteamBoilerTab(consoleWindow, this._focus));
			return consoleWindow;
		}

		public static ILocFile _locFile;
	}
}
