/*
 * Opens the steam turbine settings window: a console sized for the left-hand side, holding the
 * shared steam tabs for the turbine's stats plus a SteamTurbineTab.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using UnityEngine;

namespace SeltaVel.Blocks.SteamEngines.Ui
{
	public class SteamTurbineUi : ConsoleUi<SteamTurbineGenerator>
	{
		public SteamTurbineUi(SteamTurbineGenerator focus) : base(focus)
		{
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			// Set after the base call so the base defaults do not overwrite it.
			base.GuiSettings.QGui = true;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, SteamTurbineUi._locFile.Get("WindowTitle", "Steam turbine settings", true), WindowSizing.GetLhs());
			SteamCommonUi.AddSteamTabs(consoleWindow, this._focus.Stats, new SteamTurbineTab(consoleWindow, this._focus));
			return consoleWindow;
		}

		public static ILocFile _locFile = Loc.GetFile("Steam_TurbineUI");
	}
}
