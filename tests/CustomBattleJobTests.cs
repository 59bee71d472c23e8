using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Persistence;
using Newtonsoft.Json.Linq;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.CustomBattleMode;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The custom battle jobs (the mode, running a settings file, reporting the winner), each run through the game's
	/// start, and the battle rules they rest on.
	/// </summary>
	public class CustomBattleJobTests
	{
		// 80 frames a second once the game has set its frame rate: a minute.
		const int Frames = 4800;

		/// <summary>
		/// The setup screen's default battle (two teams, no vehicles) with the time limit on, saved by the game's own
		/// custom battle settings file.
		/// </summary>
		static string SaveSettings(float timeLimit)
		{
			CustomBattleSettings settings = new CustomBattleSettings(true);
			settings.Rules.TimeLimit.Enabled = true;
			settings.Rules.TimeLimit.Value = timeLimit;
			string path = Path.Combine(Directory.CreateTempSubdirectory("battle").FullName, "Short.customBattle");
			new CustomBattleSettingsFile(new FilesystemFileSource(path)).Save(settings);
			return path;
		}

		static string Launch(string path)
		{
			return GameRun.Step("LoadCustomBattleFileAndLaunch", "\"FileToLoad\":" + JValue.CreateString(path).ToString(Newtonsoft.Json.Formatting.None));
		}

		/// <summary>The main menu's single player tab, its custom battle, the teams tab, and the first team's window.</summary>
		static readonly string[] OpenTheFirstTeam = { Ui.Click("Singleplayer"), Ui.Click("Custom battle"), Ui.Click("Teams"), Ui.Click("Team 1") };

		/// <summary>"Add blueprint to team", then the pick in the blueprint picker (its folders from the top, '/' between).</summary>
		static string[] AddBlueprint(string path, int blueprintsThen)
		{
			return new[] { Ui.Click("Add blueprint to team"), Ui.Step("UiPick", "Path", path), Ui.See(blueprintsThen + " blueprints") };
		}

		[Fact]
		public void CustomBattle_FromTheMainMenu_TwoTeamsAliveAtTheTimeLimit_NobodyWins()
		{
			// Each team gets the shipped gunboat and raft from the picker; the battle starts paused, the pause key lets it
			// run, under a five second time limit.
			GameRun run = GameRun.Script(Frames, OpenTheFirstTeam
				.Concat(AddBlueprint("Built In/Custom Battle/Gunboat", 1)).Concat(AddBlueprint("Built In/Neter/Player/raft", 2))
				.Concat(new[] { Ui.Click("Team 2") })
				.Concat(AddBlueprint("Built In/Custom Battle/Gunboat", 1)).Concat(AddBlueprint("Built In/Neter/Player/raft", 2))
				.Concat(new[] { Ui.Click("Rules"), Ui.Click("Use time limit"), Ui.Step("UiSetBar", "Label", "Time limit", "Value", 5f),
					Ui.Click("Main"), Ui.Click("Start"), Ui.Step("UiPauseKey"), GameRun.Step("ListenForWinner"), GameRun.Step("CloseGame") }).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.GameOutput != null, run.Output);
			Assert.Equal(-1, (int)JObject.Parse(run.GameOutput)["Outputs"].Single()["WinningTeam"]);
		}

		[Fact]
		public void LoadedSettings_WithABlueprintFileGone_TheTeamShowsNoVehicles()
		{
			// Saved settings name a blueprint that has since been deleted: loaded from the Main tab, its team's window
			// still opens, counting the blueprint with no vehicles.
			GameRun run = new GameRun();
			CustomBattleSettings settings = new CustomBattleSettings(true);
			settings.Teams[0].AddBlueprint(new CustomBattleBlueprint("Built In/Custom Battle/Deleted"));
			string folder = Path.Combine(run.Home, "Documents", "Custom Battles");
			Directory.CreateDirectory(folder);
			new CustomBattleSettingsFile(new FilesystemFileSource(Path.Combine(folder, "Saved.customBattle"))).Save(settings);
			DesignerJobTests.RunScript(run, Ui.Click("Singleplayer"), Ui.Click("Custom battle"), Ui.Click("Load"), Ui.Step("UiPick", "Path", "Saved"),
				Ui.Click("Teams"), Ui.Click("Team 1"), Ui.See("1 blueprints"), Ui.See("0 vehicles"), Ui.Frames(20), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", run.Output);
		}

		[Fact]
		public void BlueprintPicker_AcceptedWithNothingPicked_AddsNothing()
		{
			GameRun run = GameRun.Script(Frames, OpenTheFirstTeam.Concat(new[] { Ui.See("0 blueprints"), Ui.Click("Add blueprint to team"),
				Ui.Step("UiPick", "Path", ""), Ui.Frames(20), Ui.See("0 blueprints"), GameRun.Step("CloseGame") }).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("UI driver: accepting the blueprint picker with nothing picked", run.Output);
		}

		[Fact]
		public void CustomBattle_OpensTheBattleSetup()
		{
			GameRun run = GameRun.Script(Frames, GameRun.Step("CustomBattle"), GameRun.Step("Wait", "\"Time\":1.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("Boot script exception", run.Output);
		}

		[Fact]
		public void LoadCustomBattleFileAndLaunch_RunsTheBattleOfTheFile()
		{
			GameRun run = GameRun.Script(Frames, GameRun.Step("CustomBattle"), Launch(SaveSettings(300f)), GameRun.Step("Wait", "\"Time\":1.0"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("Boot script exception", run.Output);
		}

		[Fact]
		public void ListenForWinner_WritesTheTeamLeftWithAVehicle()
		{
			// The second team has the shipped gunboat (named as the picker names it, in the built-in blueprints), the first
			// none: once the battle runs, the second team is the only one left.
			GameRun run = new GameRun();
			CustomBattleSettings settings = new CustomBattleSettings(true);
			settings.Teams[1].AddBlueprint(new CustomBattleBlueprint("Built In/Custom Battle/Gunboat"));
			string path = Path.Combine(run.Folder, "One sided.customBattle");
			new CustomBattleSettingsFile(new FilesystemFileSource(path)).Save(settings);
			DesignerJobTests.RunScript(run, GameRun.Step("CustomBattle"), Launch(path), GameRun.Step("ListenForWinner"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.GameOutput != null, run.Output);
			JObject result = (JObject)JObject.Parse(run.GameOutput)["Outputs"].Single();
			Assert.Contains("GameOutput_SaltyBets", (string)result["$type"]);
			Assert.Equal(1, (int)result["WinningTeam"]);
		}

		[Fact]
		public void Disqualification_LeavesTheOtherTeamTheWinner()
		{
			// Both teams have the shipped gunboat, the second team's spawned a hundred metres up; the minimum altitude rule
			// (fifty metres, ten penalty points a second, disqualified above one) disqualifies the first team's gunboat.
			GameRun run = new GameRun();
			CustomBattleSettings settings = new CustomBattleSettings(true);
			settings.Teams[0].AddBlueprint(new CustomBattleBlueprint("Built In/Custom Battle/Gunboat"));
			settings.Teams[1].AddBlueprint(new CustomBattleBlueprint("Built In/Custom Battle/Gunboat") { SpawnAltitude = 100f });
			settings.Rules.MinAltitude.Enabled = true;
			settings.Rules.MinAltitude.Value = 50f;
			settings.Rules.MinAltitude.PenaltyPointsPerSecond = 10f;
			settings.Rules.PenaltyPointsBeforeDisqualified = 1f;
			string path = Path.Combine(run.Folder, "Low flyer.customBattle");
			new CustomBattleSettingsFile(new FilesystemFileSource(path)).Save(settings);
			DesignerJobTests.RunScript(run, GameRun.Step("CustomBattle"), Launch(path), GameRun.Step("ListenForWinner"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.GameOutput != null, run.Output);
			Assert.Equal(1, (int)JObject.Parse(run.GameOutput)["Outputs"].Single()["WinningTeam"]);
		}

		[Fact]
		public void TimeLimit_EndsABattleThatNobodyWins()
		{
			// Two teams without vehicles: neither wins, and the shortest time limit the settings allow ends the battle.
			GameRun run = GameRun.Script(Frames, GameRun.Step("CustomBattle"), Launch(SaveSettings(1f)), GameRun.Step("ListenForWinner"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.GameOutput != null, run.Output);
			Assert.Equal(-1, (int)JObject.Parse(run.GameOutput)["Outputs"].Single()["WinningTeam"]);
		}

		[Fact]
		public void LaunchedOutsideTheCustomBattleMode_TheBattleNeverEnds()
		{
			// The battle's rules run only in a custom battle instance: the time limit passes unnoticed.
			GameRun run = GameRun.Script(400, Launch(SaveSettings(1f)), GameRun.Step("ListenForWinner"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 2, run.Output);
			Assert.Null(run.GameOutput);
		}

		[Fact]
		public void FleetInterface_FromTheEKey_ListsThePlayersVehiclesSelectsOneAndSendsIt()
		{
			// The first team, set as the player's, has the shipped gunboat and raft (and materials, which its engine
			// runs on). E opens the fleet interface with the camera in the strategic view (unparented) and both vehicles
			// on the list on the left; a click on the gunboat's line selects it, the patrol mode button beside the list
			// puts its AI in the mode that takes orders, a second click on its line takes the camera to it, and a right
			// click on the sea ahead of it gives it an order, which it closes on; a left click on the raft where the camera
			// shows it selects the raft, the mouse wheel raises the camera, and E again closes the interface and leaves the
			// camera free.
			GameRun run = GameRun.Script(Frames, OpenTheFirstTeam
				.Concat(AddBlueprint("Built In/Custom Battle/Gunboat", 1)).Concat(AddBlueprint("Built In/Neter/Player/raft", 2))
				.Concat(new[] { Ui.Click("Player team"), Ui.Click("Team 2") }).Concat(AddBlueprint("Built In/Custom Battle/Gunboat", 1))
				.Concat(new[] { Ui.Click("Main"), Ui.Step("UiSetBar", "Label", "material per team", "Value", 10000f), Ui.Click("Start"),
					Ui.Step("UiPauseKey"), Ui.Key("E"), Ui.Frames(5), Ui.Step("FleetInterfaceState"), Ui.GuiClick("[flagship]Gunboat"),
					Ui.Frames(2), Ui.Step("FleetInterfaceState"), Ui.Step("SelectedForceOrder"), Ui.GuiClick("patrol mode"),
					Ui.GuiClick("[flagship]Gunboat"), Ui.Frames(100), Ui.Step("UiMouseAheadOfTheSelection", "Distance", 150), Ui.Key("Mouse1"),
					Ui.Step("SelectedForceOrder", "Closer", 20), Ui.Step("UiMouseOnVehicle", "Label", "raft"), Ui.Key("Mouse0"), Ui.Frames(2),
					Ui.Step("FleetInterfaceState"), Ui.Scroll(-0.1f, 10), Ui.Frames(80), Ui.Step("UiMouseOnVehicle", "Label", "raft"),
					Ui.Key("E"), Ui.Frames(5), Ui.Step("FleetInterfaceState"),
					GameRun.Step("CloseGame") }).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Fleet interface: open, camera unparented, listed Gunboat [+1] | Warp to this constructable | [flagship]Gunboat | raft [+1] | Warp to the chair of this vehicle | [flagship]raft | ", run.Output);
			Assert.Matches("Fleet interface: open, camera unparented, listed Gunboat .*, selected Gunboat", run.Output);
			Assert.Contains("Order: Gunboat on None, no order", run.Output);
			Assert.Contains("putting the mouse over the sea 150 m ahead of Gunboat, on the screen", run.Output);
			Assert.Contains("Order: Gunboat on Patrol, closed 20 m on its order", run.Output);
			Assert.Contains("putting the mouse on raft, on the screen, the camera 300 m above the sea", run.Output);
			Assert.Matches("Fleet interface: open, camera unparented, listed .*, selected raft", run.Output);
			Assert.Matches("putting the mouse on raft, on the screen, the camera ([4-9][0-9]{2}|[1-9][0-9]{3}) m above the sea", run.Output);
			Assert.Matches("Fleet interface: closed, camera unparented, listed .*, selected raft", run.Output);
		}

		[Fact]
		public void HasSomeoneWon_NotWhenNoTeamHasAVehicleLeft()
		{
			CustomBattleModeState state = new CustomBattleModeState();
			state.Teams.Add(new CustomBattleTeam(new CustomBattleSetupTeam("A")));
			state.Teams.Add(new CustomBattleTeam(new CustomBattleSetupTeam("B")));
			Assert.False(state.HasSomeoneWon(out CustomBattleTeam victor));
			Assert.Null(victor);
			Assert.Equal(-1, state.WinningTeamIndex);
		}
	}

	/// <summary>
	/// Picks a file in the shown file picker (of blueprints, or of custom battle settings) as a user clicks through it:
	/// from the top, into each folder of the path, then the file, and accepts; an empty path accepts with nothing picked.
	/// </summary>
	public class UiPick : AbstractBootInstruction
	{
		public string Path { get; set; } = "";
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		public override InstructionState Run()
		{
			PopupTreeView picker = GuiPopUp.Instance.Current as PopupTreeView;
			if (picker == null)
			{
				return ++_frames < MaxFrames ? InstructionState.InProgress : Fail("no file picker shown");
			}
			if (Path.Length == 0)
			{
				AdvLogger.LogInfo("UI driver: accepting the blueprint picker with nothing picked", LogOptions.ConsoleText);
				picker.Answer(true);
				return InstructionState.Done;
			}
			if (picker.Tree is TreeSelectorGuiElement<CustomBattleSettingsFile, CustomBattleSettingsFolder> settingsTree)
			{
				return Pick(picker, settingsTree);
			}
			return Pick(picker, (TreeSelectorGuiElement<BlueprintFile, BlueprintFolder>)picker.Tree);
		}

		InstructionState Pick<TFile, TFolder>(PopupTreeView picker, TreeSelectorGuiElement<TFile, TFolder> tree) where TFile : BaseFile where TFolder : BaseFolder<TFile>
		{
			string[] parts = Path.Split('/');
			tree.GoToRoot();
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!tree.GoToMatchingSub(folder => folder.Name == parts[i]))
				{
					return Fail("no folder \"" + parts[i] + "\" in the picker");
				}
			}
			if (!tree.SelectMatching(file => file.Name == parts[parts.Length - 1]))
			{
				return Fail("no file \"" + parts[parts.Length - 1] + "\" in the picker");
			}
			AdvLogger.LogInfo("UI driver: picking " + Path, LogOptions.ConsoleText);
			picker.Answer(true);
			return InstructionState.Done;
		}

		InstructionState Fail(string what)
		{
			AdvLogger.LogError("UI driver: " + what, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Prints what the fleet interface shows: open or closed, the camera's state, the list's lines as drawn and the selected forces.</summary>
	public class FleetInterfaceState : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			AdvLogger.LogInfo("Fleet interface: " + (FleetControlGUI.Instance.MenuActive ? "open" : "closed") + ", camera "
				+ ClientInterface.GetInterface().Get_I_world_cCameraControl().GetCameraState() + ", listed " + string.Join(" | ", GUI.Drawn.Select(UiWalker.Plain))
				+ ", selected " + string.Join(" | ", FFSelection.data.SelectedForces.Select(f => f.Name)), LogOptions.ConsoleText);
			return InstructionState.Done;
		}
	}

	/// <summary>
	/// Puts the mouse where the camera shows the sea the given distance ahead of the selected force's bow, as a user
	/// aims an order there (on the screen).
	/// </summary>
	public class UiMouseAheadOfTheSelection : AbstractBootInstruction
	{
		public float Distance { get; set; }

		public override InstructionState Run()
		{
			MainConstruct c = FFSelection.data.SelectedForces[0].C;
			Vector3 ahead = c.MainThreadPosition + new Vector3(c.SafeForward.x, 0f, c.SafeForward.z).normalized * Distance;
			ahead.y = PlanetList.MainFrame.UniversalPositionToFramePosition(new Vector3d(0, 0, 0)).y;
			Vector3 screen = Camera.main.WorldToScreenPoint(ahead);
			bool onScreen = screen.z > 0f && screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
			AdvLogger.LogInfo("UI driver: putting the mouse over the sea " + Distance + " m ahead of " + c.GetForce().Name + (onScreen ? ", on the screen" : ", off the screen"), LogOptions.ConsoleText);
			Input.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
			return InstructionState.Done;
		}
	}

	/// <summary>
	/// Puts the mouse where the camera shows the vehicle of the force of that name (its origin block), as a user aims a
	/// click at it, and prints how high the camera is above the sea. The camera is read as the frame leaves it (at its
	/// late update, after the viewport has placed it), as the user sees it.
	/// </summary>
	public class UiMouseOnVehicle : AbstractBootInstruction
	{
		public string Label { get; set; }
		bool _waiting;
		bool _placed;

		public override InstructionState Run()
		{
			if (!_waiting)
			{
				_waiting = true;
				SeltaVel.Core.Timing.GameEvents.LateUpdate.RegWithEvent(Place);
			}
			return _placed ? InstructionState.Done : InstructionState.InProgress;
		}

		void Place()
		{
			SeltaVel.Core.Timing.GameEvents.LateUpdate.UnregWithEvent(Place);
			MainConstruct c = StaticConstructablesManager.constructables.First(t => t.GetForce().Name == Label);
			Vector3 screen = Camera.main.WorldToScreenPoint(c.myTransform.position);
			bool onScreen = screen.z > 0f && screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
			AdvLogger.LogInfo("UI driver: putting the mouse on " + Label + (onScreen ? ", on the screen" : ", off the screen") + ", the camera "
				+ Mathf.RoundToInt(Camera.main.transform.position.y) + " m above the sea", LogOptions.ConsoleText);
			Input.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
			_placed = true;
		}
	}

	/// <summary>
	/// Prints the selected force's waypoint system (the mode of its AI) and how far (across the sea) it is from its current
	/// order; with Closer, first waits until it has come that many metres nearer to the order than it was.
	/// </summary>
	public class SelectedForceOrder : AbstractBootInstruction
	{
		public float Closer { get; set; }
		float? _start;
		int _frames;

		public override InstructionState Run()
		{
			MainConstruct c = FFSelection.data.SelectedForces[0].C;
			IUniversalTransformReturn order = c.Orders.CurrentPoint;
			string where = "no order";
			if (order != null)
			{
				Vector3 offset = PlanetList.MainFrame.UniversalPositionToFramePosition(order.UniversalTransform.UniversalPosition) - c.MainThreadPosition;
				float distance = new Vector3(offset.x, 0f, offset.z).magnitude;
				_start = _start ?? distance;
				where = Closer > 0f ? "closed " + Closer + " m on its order, now " + Mathf.RoundToInt(distance) + " m at " + c.MainThreadPosition
					: Mathf.RoundToInt(distance) + " m from its order";
				if (Closer > 0f && _start.Value - distance < Closer)
				{
					return ++_frames < Ui.DefaultFrames ? InstructionState.InProgress : StepFailure.Fail(c.GetForce().Name + " has not closed "
						+ Closer + " m on its order: from " + _start + " m to " + distance + " m");
				}
			}
			AdvLogger.LogInfo("Order: " + c.GetForce().Name + " on " + c.GetForce().GetWaypointSystem() + ", " + where, LogOptions.ConsoleText);
			return InstructionState.Done;
		}
	}

	/// <summary>The pause key: the call the game's input code makes for it (GameSpeedManager.Update).</summary>
	public class UiPauseKey : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			AdvLogger.LogInfo("UI driver: pressing the pause key", LogOptions.ConsoleText);
			GameSpeedManager.Instance.TogglePause();
			return InstructionState.Done;
		}
	}

	/// <summary>Drags the shown value bar whose label holds the text to the value.</summary>
	public class UiSetBar : UiStep
	{
		public float Value { get; set; }

		protected override bool Try()
		{
			foreach (IInterpretter bar in UiWalker.Shown())
			{
				MethodInfo set = bar.GetType().GetMethod("SetValue", new[] { typeof(float) });
				if (set != null && UiWalker.Matches(bar.ToString(), Label, true))
				{
					AdvLogger.LogInfo("UI driver: setting " + bar + " to " + Value, LogOptions.ConsoleText);
					set.Invoke(bar, new object[] { Value });
					return true;
				}
			}
			return false;
		}

		protected override string Describe()
		{
			return "no bar \"" + Label + "\" to set";
		}
	}
}
