/*
 * Runs at most one boot script per process, one instruction per update tick.
 * LookForScriptAndUseArguments is the entry point. It prefers a script file at BootHelper's path
 * and falls back to one built from the command line. It then hooks RunBootScript into the update
 * event and applies the load-time settings. RunBootScript always works on the head of the
 * instruction list. It unhooks itself once the script is finished or has been dropped after a
 * failure.
 */
using System;
using SeltaVel.Boot.Instructions;
using SeltaVel.Boot.OutputLogs;
using SeltaVel.Boot.Settings;
using SeltaVel.Core;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using Newtonsoft.Json;

namespace SeltaVel.Boot
{
	public static class GameBootScriptManager
	{
		public static BootScript OurBootScript;
		static GameBootScriptManager()
		{
			GameBootScriptManager.OurBootScript = null;
			// When unit tests reset statics, the update handler is unhooked so it cannot run
			// against a later test's state.
			TestTearDown.RegisterForStaticReset(TeardownPhase.WhenUnitTesting, new Action(GameBootScriptManager.TearDown));
		}
		private static void TearDown()
		{
			GameEvents.UpdateEvent.UnregWithEvent(new Action<ITimeStep>(GameBootScriptManager.RunBootScript));
		}
		private static void RunBootScript(ITimeStep t)
		{
			// Also reached on the tick after a failure or exception nulled the script, so
			// unhooking happens one tick later.
			if (GameBootScriptManager.OurBootScript == null || GameBootScriptManager.OurBootScript.Instructions.Count == 0)
			{
				GameEvents.UpdateEvent.UnregWithEvent(new Action<ITimeStep>(GameBootScriptManager.RunBootScript));
				return;
			}
			IBootInstruction bootInstruction = GameBootScriptManager.OurBootScript.Instructions[0];
			try
			{
				switch (bootInstruction.Run())
				{
				// The step stays at the head and runs again next tick.
				case InstructionState.InProgress:
					break;
				case InstructionState.Done:
					GameBootScriptManager.OurBootScript.Instructions.RemoveAt(0);
					break;
				// The whole remaining sequence is discarded, not just this step.
				case InstructionState.FailedAndAbortSequence:
					AdvLogger.LogError(string.Format("Our boot script step {0} returned {1}.", bootInstruction.GetType(), "FailedAndAbortSequence"), LogOptions.ConsoleText | LogOptions.ImmediateWrite);
					GameBootScriptManager.OurBootScript = null;
					break;
				default:
					throw new ArgumentOutOfRangeException();
				}
			}
			catch (Exception ex)
			{
				AdvLogger.LogException("Boot script exception caught- cancelling boot script", ex, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
				GameBootScriptManager.OurBootScript = null;
			}
		}
		public static void LookForScriptAndUseArguments()
		{
			try
			{
				if (System.IO.File.Exists(BootHelper.Paths.BootScriptPath))
				{
					GameBootScriptManager.OurBootScript = Helper.Convert<BootScript>(BootHelper.Paths.BootScriptPath, TypeNameHandling.Auto, PreserveReferencesHandling.None, null);
					// Renamed right after loading so a waiting BootScriptWriter sees it as
					// consumed and a restart does not replay it.
					BootHelper.MakeBackupOfFileAndDeleteOriginal(BootHelper.Paths.BootScriptPath);
				}
				else
				{
					AdvLogger.LogInfo("No boot script found at " + BootHelper.Paths.BootScriptPath, LogOptions.OnlyInDeveloperLog);
				}
			}
			catch (Exception ex)
			{
				AdvLogger.LogException("Unhandled exception when loading a boot script from " + BootHelper.Paths.BootScriptPath + ".", ex, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			}
			// Also reached when the file existed but failed to load.
			if (GameBootScriptManager.OurBootScript == null)
			{
				try
				{
					GameBootScriptManager.OurBootScript = GameCommandLineReader.GenerateBootScript();
				}
				catch (Exception ex2)
				{
					AdvLogger.LogException("Unhandled exception when creating a boot script from input arguments.", ex2, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
				}
			}
			if (GameBootScriptManager.OurBootScript != null)
			{
				// Hooked before settings are applied, so a settings exception still leaves the
				// instructions queued to run.
				GameEvents.UpdateEvent.RegWithEvent(new Action<ITimeStep>(GameBootScriptManager.RunBootScript));
				try
				{
					GameBootScriptManager.OurBootScript.ApplySettings(SettingTime.OnLoadOfBootScript);
				}
				catch (Exception ex3)
				{
					AdvLogger.LogException("Unhandled exception when applying boot script settings", ex3, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
				}
			}
		}
	}
}
