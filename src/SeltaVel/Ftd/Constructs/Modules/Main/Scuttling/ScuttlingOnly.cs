/*
 * Console window that shows only the scuttling screen for a scuttling module and calls back when
 * closed. BuildInterface makes one centred huge window that holds a single ScuttlingUI tab, with
 * the text prompt hidden.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class ScuttlingOnly : ConsoleUi<IMainConstructScuttling>
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_ScuttlingOnly");

		/// <summary>
		/// May be null. When set, it runs on deactivation before the base teardown.
		/// </summary>
		private readonly Action _onClosed;

		public ScuttlingOnly(IMainConstructScuttling focus, Action onClosed) : base(focus)
		{
			this._onClosed = onClosed;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "Scuttling", true), WindowSizing.GetCentralHuge());
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new ScuttlingUI(consoleWindow, this._focus)
			});
			consoleWindow.DisplayTextPrompt = false;
			return consoleWindow;
		}

		public override void OnDeactivateGui()
		{
			this._onClosed?.Invoke();
			base.OnDeactivateGui();
		}
	}
}
