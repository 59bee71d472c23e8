/*
 * Starts a custom battle from a settings file in one tick. It hands the loaded settings to the
 * progression state, then calls Init and Start in that order, hides all GUIs and unpauses the
 * game.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Ui.CustomBattleMode;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_LoadCustomBattleFileAndLaunch : AbstractBootInstruction
	{
		public string FileToLoad { get; set; } = "";
		public override InstructionState Run()
		{
			CustomBattleSettings settings = new CustomBattleSettingsFile(new FilesystemFileSource(FileToLoad, false)).Load();
			CustomBattleModeProgression.State.Settings = settings;
			CustomBattleModeProgression.State.Init();
			CustomBattleModeProgression.State.Start();
			GuiDisplayer.GetSingleton().CloseAllUis();
			GuiDisplayBase.displayGUIs = false;
			// TogglePause is only called when the game is paused, so a running game is never
			// paused by this step.
			if (GameSpeedManager.Instance.GamePaused)
			{
				GameSpeedManager.Instance.TogglePause();
			}
			return InstructionState.Done;
		}
	}
}
