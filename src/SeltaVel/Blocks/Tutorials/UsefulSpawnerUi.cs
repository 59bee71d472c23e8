/*
 * Builds the spawner block's large, centred console window. It holds a user tab for spawning
 * packages and, only while the build-mode singleton reports active, an edit tab. The localisation
 * file is loaded once by the static constructor.
 */
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.UrlLoading;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Tutorials
{
	public class UsefulSpawnerUi : ConsoleUi<UsefulSpawnerBlock>
	{
		public static ILocFile _locFile;

		public UsefulSpawnerUi(UsefulSpawnerBlock focus) : base(focus)
		{
		}

		public override void SetGuiSettings()
		{
			base.SetGuiSettings();
			base.GuiSettings.QGui = true;
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "Spawn-o-matic", true), WindowSizing.GetCentralHuge());
			consoleWindow.DisplayTextPrompt = false;
			consoleWindow.SetMultipleTabs(new SuperScreen[]
			{
				new UserTab(consoleWindow, _focus),
				cBuild.GetSingleton().IsActive() ? new EditTab(consoleWindow, _focus) : null
			});
			return consoleWindow;
		}

		static UsefulSpawnerUi()
		{
			UsefulSpawnerUi._locFile = Loc.GetFile("Tutorial_UsefulSpawnerUI");
		}
	}
}
