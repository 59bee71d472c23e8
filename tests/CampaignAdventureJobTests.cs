using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Persistence;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Game.FactionInfoUi;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Persistence.PlanetFileSaving;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.ScriptableObjects;
using SeltaVel.StrategicAi;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;
using Xunit;
using Get = SeltaVel.Core.Constants.Get;

namespace Tests
{
	/// <summary>
	/// The campaign and adventure jobs on the shipped planet, each run through the game's start and driven through the
	/// UI (tests/UiDriver.cs): new, play, save, back to the main menu, load.
	/// </summary>
	public class CampaignAdventureJobTests
	{
		const int Frames = 4800;

		const string Planet = "44334e6e-c3ea-4e4f-9f2a-bb3d4f6e0e9d";

		static readonly string[] NewProfile = { Ui.Type("Profile name", "Tester"), Ui.Click("Create profile") };

		static string[] Steps(params string[][] parts)
		{
			return parts.SelectMany(p => p).ToArray();
		}

		static string Slot(GameRun run, string saves, int slot)
		{
			return Path.Combine(run.Home, "Documents", "Player Profiles", "Tester", saves, Planet, slot.ToString());
		}

		static string Log(GameRun run)
		{
			string logs = Path.Combine(run.Home, "Documents", "Logs");
			return Directory.Exists(logs) ? string.Join("\n", Directory.GetFiles(logs, "log_*.txt").Select(File.ReadAllText)) : "";
		}

		/// <summary>
		/// New campaign through the suggested tutorials and the launch screen on medium difficulty; a few seconds of
		/// play (the strategic AI runs once a second); saved from the in-game menu to slot 1 and, with an empty name, to
		/// slot 2; the map from the menu's Shortcuts, shown in the menu's place with time running, closed with Escape; back
		/// to the main menu; slot 1 loaded from "Load Campaign" is a campaign again.
		/// </summary>
		[Fact]
		public void NewCampaign_PlaysSavesToTwoSlotsAndLoadsBack()
		{
			GameRun run = GameRun.Script(Frames, Steps(NewProfile, new[]
			{
				Ui.Click("Singleplayer"), Ui.Click("New Campaign"), Ui.Click("take me to the Campaign"),
				Ui.Click("Launch Neter campaign"), Ui.Click("Medium"), Ui.Click("Begin a new campaign"), Ui.Frames(240),
				Ui.Event("GameMenuDesired"), Ui.Click("Save campaign"), SaveSlot.Step(1, "First"), Ui.Click("Ok"),
				Ui.Click("Save campaign"), SaveSlot.Step(2, ""), Ui.Click("Ok"),
				Ui.Click("Shortcuts"), Ui.Click("Map"), Ui.Step("MapInTheMenusPlace"), Ui.Escape(), Ui.Event("GameMenuDesired"), Ui.Click("Campaign"), Ui.Click("Main menu"), Ui.Click("Proceed to main menu"),
				Ui.Click("Singleplayer"), Ui.Click("Load Campaign"), Ui.Click("1 : First"), Ui.Click("Load \"First\""), Ui.Frames(120),
				Ui.Event("GameMenuDesired"), Ui.See("Save campaign"), GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
			// The map was shown (drawn each frame) without faults.
			Assert.DoesNotContain("WorldMap.", run.Output);
			// The AI's world was created from the campaign and fed it, saved with the campaign; its runs' returns were
			// handed to the return handler, which logs each.
			JObject ai = JObject.Parse(File.ReadAllText(Path.Combine(Slot(run, "Saves", 1), "ai.state")));
			Assert.NotNull(ai["World"]?["Tiles"]);
			Assert.Contains("Profiling results", Log(run));
			Assert.Equal("First", (string)JObject.Parse(File.ReadAllText(Path.Combine(Slot(run, "Saves", 1), "header.state")))["Name"]);
			Assert.Equal("", (string)JObject.Parse(File.ReadAllText(Path.Combine(Slot(run, "Saves", 2), "header.state")))["Name"]);
		}

		/// <summary>
		/// New campaign: the map shows both factions' fleets and the resource zones, a move order to the player's fleet
		/// moves it on the map over time, and the Mission Objectives' score tab shows the campaign's victory and failure
		/// conditions.
		/// </summary>
		[Fact]
		public void NewCampaign_MapFleetMovesToItsOrderAndObjectivesShowItsConditions()
		{
			GameRun run = GameRun.Script(Frames, Steps(NewProfile, new[]
			{
				Ui.Click("Singleplayer"), Ui.Click("New Campaign"), Ui.Click("take me to the Campaign"),
				Ui.Click("Launch Neter campaign"), Ui.Click("Medium"), Ui.Click("Begin a new campaign"),
				Ui.Key("M"), Ui.Step("MapFleetOrder"), Ui.Escape(),
				Ui.Event("GameMenuDesired"), Ui.Click("Shortcuts"), Ui.Click("Mission Objectives"), Ui.Click("Score/Victory/Failure/Etc"),
				Ui.See("Sink the enemy fleet"), Ui.See("Keep your raft afloat"), GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// New campaign: the information window opened on a faction that is not in the campaign builds, its world tab shown.
		/// </summary>
		[Fact]
		public void NewCampaign_InformationOnAFactionNotInPlayOpens()
		{
			GameRun run = GameRun.Script(Frames, Steps(NewProfile, new[]
			{
				Ui.Click("Singleplayer"), Ui.Click("New Campaign"), Ui.Click("take me to the Campaign"),
				Ui.Click("Launch Neter campaign"), Ui.Click("Medium"), Ui.Click("Begin a new campaign"),
				Ui.Step("InformationOnAFactionNotInPlay"), Ui.See("World economy"), GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// New campaign: the player's fleet given a route of two orders (1 and 2 km south) on the map (opened and closed
		/// with M), saved from the in-game menu, back to the main menu and loaded: the loaded fleet still has both orders
		/// and moves on along them.
		/// </summary>
		[Fact]
		public void NewCampaign_FleetOrderedSavedAndLoadedCarriesOnToItsOrder()
		{
			GameRun run = GameRun.Script(Frames, Steps(NewProfile, new[]
			{
				Ui.Click("Singleplayer"), Ui.Click("New Campaign"), Ui.Click("take me to the Campaign"),
				Ui.Click("Launch Neter campaign"), Ui.Click("Medium"), Ui.Click("Begin a new campaign"),
				Ui.Key("M"), Ui.Step("MapFleetOrder", "Orders", 2), Ui.Key("M"), Ui.Step("MapShown", "Shown", false),
				Ui.Event("GameMenuDesired"), Ui.Click("Save campaign"), SaveSlot.Step(1, "Ordered"), Ui.Click("Ok"),
				Ui.Click("Campaign"), Ui.Click("Main menu"), Ui.Click("Proceed to main menu"),
				Ui.Click("Singleplayer"), Ui.Click("Load Campaign"), Ui.Click("1 : Ordered"),
				Ui.Step("FleetCarriesOnToItsOrder", "Orders", 2), GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// New campaign: the player's fleet ordered on the map (M) to follow the Enemy's fleet; the world state the
		/// campaign save writes for it holds that order as a fleet order naming the Enemy's fleet, not as a fixed point.
		/// </summary>
		[Fact]
		public void NewCampaign_FleetFollowOrderIsSavedAsAFleetOrder()
		{
			GameRun run = GameRun.Script(Frames, Steps(NewProfile, new[]
			{
				Ui.Click("Singleplayer"), Ui.Click("New Campaign"), Ui.Click("take me to the Campaign"),
				Ui.Click("Launch Neter campaign"), Ui.Click("Medium"), Ui.Click("Begin a new campaign"),
				Ui.Key("M"), Ui.Step("FleetFollowOrderSaved"), GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// New campaign: on the map (M), at ten times the speed, the player's fleet sent to the Enemy's fleet; the blockade
		/// pop-up's Yes; the map zoomed in (PageUp) so the Enemy's resource zone stands clear of its fleet; a click on the
		/// battle button over the Enemy's fleet; "Begin battle": both fleets' forces come into
		/// play and the Enemy's boat fights (the raft its target, under way on its battery, firing its cannon); the battle
		/// ended from its end options: back in the campaign the player's blockaded fleet has retreated, its force lost.
		/// </summary>
		[Fact]
		public void NewCampaign_BattleStartedFromTheMapIsPlayedAndEndsWithItsResult()
		{
			GameRun run = GameRun.Script(2 * Frames, Steps(NewProfile, new[]
			{
				Ui.Click("Singleplayer"), Ui.Click("New Campaign"), Ui.Click("take me to the Campaign"),
				Ui.Click("Launch Neter campaign"), Ui.Click("Medium"), Ui.Click("Begin a new campaign"),
				Ui.Key("M"), Ui.GuiClick("x10"), Ui.Step("MapFleetToEnemy"), Ui.Click("Yes", 2 * Frames),
				Ui.Key("PageUp", 30), Ui.Frames(40), Ui.Step("MouseOnBattleButton"), Ui.Key("Mouse0"), Ui.GuiClick("Begin battle"), Ui.Step("BothForcesInPlay"),
				Ui.Step("EnemyFightsThePlayer"), Ui.GuiClick("View battle end options"), Ui.GuiClick("End the battle!"), Ui.Step("BattleResult"), GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// New adventure: the name box cancelled once, then named; the raft comes in, Q at its chair seats the avatar, W
		/// drives the raft and Space leaves the chair for its exit point; the adventure plays past its first minute (the
		/// avatar, charged by the raft's heart stone, lives, so no debrief stops the time); "Save
		/// progress" from the in-game menu; back to the main menu; loaded from "Load Adventure" (its one slot is the one
		/// selected, so one click loads it).
		/// </summary>
		[Fact]
		public void NewAdventure_PlaysSavesAndLoadsBack()
		{
			GameRun run = GameRun.Script(2 * Frames, Steps(NewProfile, new[]
			{
				Ui.Click("Singleplayer"), Ui.Click("New Adventure"), CancelPopup.Step(), Ui.Click("New Adventure"),
				Ui.Type("Name your adventure", "Sea trip"), Ui.Click("Adventure name:"), Ui.Frames(300), Ui.Step("LookAtChair"), Ui.Key("Q"),
				Ui.Step("InChair", "MaxFrames", 10), Ui.Key("W", 100), Ui.Key("Space"), Ui.Step("InChair", "Seated", false, "MaxFrames", 10), Ui.Frames(4700),
				Ui.Event("GameMenuDesired"), Ui.Click("Save progress"), Ui.Click("Ok"),
				Ui.Click("Main menu"), Ui.Click("Proceed to main menu"),
				Ui.Click("Singleplayer"), Ui.Click("Load Adventure"), Ui.Click("Sea trip"), Ui.Frames(120),
				Ui.Event("GameMenuDesired"), Ui.See("Save progress"), GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Avatar: out of the chair, at its exit point", run.Output);
			string slot = Directory.GetDirectories(Path.Combine(run.Home, "Documents", "Player Profiles", "Tester", "Adventure Mode Saves", Planet)).Single();
			JObject state = JObject.Parse(File.ReadAllText(Path.Combine(slot, "state.state")));
			Assert.StartsWith("Sea trip", (string)state["Header"]["Name"]["ScrapableEnglish"]);
			Assert.True((float)state["Adventure"]["TimeInWarpPlane"] > 60f, state["Adventure"].ToString());
		}

		/// <summary>
		/// Slot 1 of Neter (the planet loaded) and of Glao; "Load Campaign", the planet selector on Glao, its slot 1
		/// selected and deleted: Glao's slot is the one set aside, Neter's is kept.
		/// </summary>
		[Fact]
		public void LoadCampaign_DeletingASaveOfAnotherPlanetDeletesThatPlanetsSlot()
		{
			GameRun run = GameRun.Script(Frames, Steps(NewProfile, new[]
			{
				Ui.Step("MakeSaveSlots", "Planets", new[] { Planet, Glao }),
				Ui.Click("Singleplayer"), Ui.Click("Load Campaign"), Ui.Click("browse saves of other planets"),
				Ui.Step("TreePick", "Label", "Built In"), Ui.Step("TreePick", "Label", "Glao"), Ui.Click("1 : Save of " + Glao), Ui.Click("Delete"), Ui.Click("Yes"), Ui.Frames(10),
				GameRun.Step("CloseGame")
			}));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(Directory.Exists(Slot(run, "Saves", 1)), run.Output);
			string glao = Path.Combine(run.Home, "Documents", "Player Profiles", "Tester", "Saves", Glao);
			Assert.False(Directory.Exists(Path.Combine(glao, "1")), run.Output);
			Assert.True(Directory.Exists(Path.Combine(glao, "1_deleted")), run.Output);
		}

		const string Glao = "a232c4d4-e6ee-4328-acb0-bb9bed6cdff7";
	}

	/// <summary>Makes campaign save slot 1, holding only its header ("Save of" the identifier), for each planet of the identifiers.</summary>
	public class MakeSaveSlots : AbstractBootInstruction
	{
		public string[] Planets { get; set; }

		public override InstructionState Run()
		{
			foreach (string planet in Planets)
			{
				string slot = Path.Combine(Get.ProfilePaths.SavesBaseDir().ToString(), planet, "1");
				Directory.CreateDirectory(slot);
				File.WriteAllText(Path.Combine(slot, "header.state"), "{\"Name\":\"Save of " + planet + "\",\"Time\":\"\",\"GameVersion\":\"\"}");
			}
			return InstructionState.Done;
		}
	}

	/// <summary>Turns the player's view onto the nearest chair of the player's team once there is one, as moving the mouse does.</summary>
	public class LookAtChair : UiStep
	{
		protected override bool Try()
		{
			Chair chair = InChair.Nearest();
			if (chair == null)
			{
				return false;
			}
			ClientInterface.GetInterface().Get_I_All_Movement().GetCamTransform().LookAt(chair.GameWorldPosition);
			CameraManager.GetSingleton().TransformToMove.LookAt(chair.GameWorldPosition);
			return true;
		}

		protected override string Describe()
		{
			return "no chair to look at";
		}
	}

	/// <summary>Waits until the avatar sits in a chair (Seated) or stands at the exit point of the nearest chair, and prints which.</summary>
	public class InChair : UiStep
	{
		public bool Seated { get; set; } = true;

		internal static Chair Nearest()
		{
			Vector3 avatar = ClientInterface.GetInterface().Get_I_All_Movement().GetRootTransform().position;
			return StaticConstructablesManager.constructables.Where(c => c.GetTeam() == GAME_STATE.MyTeam).SelectMany(c => c.iBlockTypeStorage.ChairStore.Blocks)
				.OrderBy(c => (c.GameWorldPosition - avatar).sqrMagnitude).FirstOrDefault();
		}

		protected override bool Try()
		{
			I_world_cMovement movement = ClientInterface.GetInterface().Get_I_world_cMovement();
			Chair chair = Nearest();
			float fromExit = chair == null ? float.MaxValue : (ClientInterface.GetInterface().Get_I_All_Movement().GetRootTransform().position - chair.GlobalPositionOfExitPoint()).magnitude;
			if (movement.IsInChair() != Seated || (!Seated && fromExit > 0.5f))
			{
				return false;
			}
			AdvLogger.LogInfo(Seated ? "Avatar: seated" : "Avatar: out of the chair, at its exit point", LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return Seated ? "the avatar is not seated" : "the avatar is not at the chair's exit point";
		}
	}

	/// <summary>Saves into the shown save slot of the number (the game's save screen), under the name typed.</summary>
	public class SaveSlot : AbstractBootInstruction
	{
		public int Slot { get; set; }
		public string Name { get; set; } = "";
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		public static string Step(int slot, string name)
		{
			return Ui.Step("SaveSlot", "Slot", slot, "Name", name);
		}

		public override InstructionState Run()
		{
			foreach (SubjectiveSaveMaker<CampaignSaveInfo> maker in UiWalker.Shown().OfType<SubjectiveSaveMaker<CampaignSaveInfo>>())
			{
				if (UiWalker.Plain(maker.ToString()).StartsWith(Slot + " :"))
				{
					AdvLogger.LogInfo("UI driver: saving into \"" + UiWalker.Plain(maker.ToString()) + "\" as \"" + Name + "\"", LogOptions.ConsoleText);
					maker.SaveAs(Name);
					return InstructionState.Done;
				}
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: no save slot " + Slot + " shown within " + MaxFrames + " frames", LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>
	/// Once the strategic map is shown (its key, M) with a fleet of each faction and every resource zone (what it draws),
	/// gives the player's fleet the move order a click on the map gives (StrategicAndTacticalActions FleetMoveOrder) 1 km
	/// south of it (and, for more Orders, the shift-click orders 1 km further south each), and waits until the fleet has
	/// moved 15 m.
	/// </summary>
	public class MapFleetOrder : AbstractBootInstruction
	{
		public int Orders { get; set; } = 1;
		public int MaxFrames { get; set; } = 2 * Ui.DefaultFrames;
		int _frames;
		Fleet _fleet;
		Vector3d _from;

		public override InstructionState Run()
		{
			List<Fleet> fleets = FleetManager.Instance.fleets;
			if (_fleet == null && WorldMap.Instance.MenuActive && InstanceSpecification.i.Factions.Factions.All(faction => fleets.Any(f => f.FactionId == faction.Id && f.Visible))
				&& InstanceSpecification.i.ResourceZones.Zones.Count > 0 && InstanceSpecification.i.ResourceZones.Zones.All(z => z.Visible && z.WorthDisplaying()))
			{
				_fleet = fleets.First(f => f.FactionId == GAME_STATE.MyTeam);
				_from = _fleet.UniversalPosition;
				for (int i = 0; i < Orders; i++)
				{
					AIWaypointControl.Instance.IssueFleetMoveOrder(_fleet, _from + new Vector3d(0, 0, -1000 * (i + 1)), Quaternion.identity, i == 0 ? enumFleetOrderIssueType.single : enumFleetOrderIssueType.additional,
						enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, i + 1);
				}
			}
			else if (_fleet != null && (_fleet.UniversalPosition - _from).magnitude >= 15)
			{
				AdvLogger.LogInfo("UI driver: " + _fleet.Name + " moved from " + _from + " to " + _fleet.UniversalPosition, LogOptions.ConsoleText);
				return InstructionState.Done;
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: fleets " + string.Join(", ", fleets.Select(f => f.Name + (f.Visible ? " shown" : " hidden") + " at " + f.UniversalPosition)) + "; zones "
				+ string.Join(", ", InstanceSpecification.i.ResourceZones.Zones.Select(z => z.Name + (z.Visible && z.WorthDisplaying() ? " shown" : " hidden"))), LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Opens the information window on a new faction given an id but not added to the planet or the campaign.</summary>
	public class InformationOnAFactionNotInPlay : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			FactionSpecificationFaction faction = new FactionSpecificationFaction { Name = "Outsiders" };
			faction.InsertIntoWorldSpecification(new ObjectId(true));
			new ForceFleetFactionInfoUi(new ForceFleetFaction(faction)).ActivateGui();
			return InstructionState.Done;
		}
	}

	/// <summary>
	/// Sends the player's fleet to the Enemy's fleet with the move order a click on the map gives (StrategicAndTacticalActions
	/// FleetMoveOrder), once the map shows both.
	/// </summary>
	public class MapFleetToEnemy : AbstractBootInstruction
	{
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		public override InstructionState Run()
		{
			Fleet ours = FleetManager.Instance.fleets.FirstOrDefault(f => f.FactionId == GAME_STATE.MyTeam && f.Visible && f.ForceCount > 0);
			Fleet enemy = FleetManager.Instance.fleets.FirstOrDefault(f => f.FactionId != GAME_STATE.MyTeam && f.Visible && f.ForceCount > 0);
			if (ours != null && enemy != null)
			{
				return Order(ours, enemy);
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: no fleet of each side shown on the map within " + MaxFrames + " frames", LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}

		protected virtual InstructionState Order(Fleet ours, Fleet enemy)
		{
			AdvLogger.LogInfo("UI driver: sending " + ours.Name + " to " + enemy.Name + " at " + enemy.UniversalPosition, LogOptions.ConsoleText);
			AIWaypointControl.Instance.IssueFleetMoveOrder(ours, enemy.UniversalPosition, Quaternion.identity, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity, 1);
			return InstructionState.Done;
		}
	}

	/// <summary>
	/// Orders the player's fleet to follow the Enemy's fleet once the map shows both, then builds the fleet's world state
	/// as a campaign save does (FleetForceSaveSynch.ConstructWorldStateFleet) and checks the order in it.
	/// </summary>
	public class FleetFollowOrderSaved : MapFleetToEnemy
	{
		protected override InstructionState Order(Fleet ours, Fleet enemy)
		{
			ours.Get_I_fleetOrders().IssueMoveOrder(enemy, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.FlushAndRun, float.PositiveInfinity);
			WorldStateFleet saved = FleetForceSaveSynch.ConstructWorldStateFleet(ours, FleetForceSaveSynch.ConstructionReason.Saving);
			string orders = string.Join(", ", saved.Orders.Select(o => o.OrderReferenceType + " " + o.TargetFleetId));
			if (saved.Orders.Any(o => o.OrderReferenceType == enumFleetIdealPositionReferenceType.fleet && o.TargetFleetId == enemy.Id))
			{
				AdvLogger.LogInfo("UI driver: " + ours.Name + "'s order to follow " + enemy.Name + " saved as " + orders, LogOptions.ConsoleText);
				return InstructionState.Done;
			}
			AdvLogger.LogError("UI driver: " + ours.Name + "'s order to follow " + enemy.Name + " saved as " + orders, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>
	/// Puts the mouse on the battle button drawn over the Enemy's fleet on the map, where BattleOrchestratorPreSetup.GUIEntry
	/// places it (the fleet's map point, moved by the map styles' battle offset, a square of their battle size), once it is
	/// drawn (our fleet selected, the enemy within reach) with no resource zone's symbol over its middle (a 70 pixel square
	/// round the zone's map point, MapGUISymbolDisplayer, drawn before it and so taking a click there first).
	/// </summary>
	public class MouseOnBattleButton : AbstractBootInstruction
	{
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		public override InstructionState Run()
		{
			Fleet enemy = FleetManager.Instance.fleets.FirstOrDefault(f => f.FactionId != GAME_STATE.MyTeam && f.Visible && f.ForceCount > 0);
			BattleOrchestratorPreSetup preSetup = BattleOrchestrator.Instance.PreSetup;
			bool onScreen = false;
			if (enemy != null && WorldMap.Instance.MenuActive && preSetup.DoWeHaveBattleOptions() && preSetup.IsFleetOkayToClick(enemy) != OkayToClick.None)
			{
				Vector2i point = MapToWorld.GamePositionToGui(enemy.CurrentPosition, out onScreen);
				SO_Map styles = LazyLoader.Map.Get();
				if (onScreen)
				{
					List<Rect> zones = InstanceSpecification.i.ResourceZones.Zones.Select(z => MapToWorld.GamePositionToGui(z.GamePosition, out _))
						.Select(z => new Rect(z.x - 35f, z.y - 35f, 70f, 70f)).ToList();
					Vector2 at = new Vector2(point.x + styles.battleOffset + styles.battleSize / 2, point.y - styles.battleOffset + styles.battleSize / 2);
					if (!zones.Any(z => z.Contains(at)))
					{
						AdvLogger.LogInfo("UI driver: the mouse on the battle button over " + enemy.Name + " at " + at, LogOptions.ConsoleText);
						Input.SetMousePosition(new Vector3(at.x, Screen.height - at.y, 0));
						return InstructionState.Done;
					}
				}
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: no battle button over the Enemy's fleet drawn clear of the resource zones' symbols within " + MaxFrames + " frames (map shown " + WorldMap.Instance.MenuActive
				+ ", fleets selected " + preSetup.DoWeHaveBattleOptions() + ", the Enemy's fleet " + (enemy == null ? "not shown" : preSetup.IsFleetOkayToClick(enemy).ToString()) + ")", LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Waits until the strategic map is shown (Shown) or closed.</summary>
	public class MapShown : AbstractBootInstruction
	{
		public bool Shown { get; set; } = true;
		int _frames;

		public override InstructionState Run()
		{
			if (WorldMap.Instance.MenuActive == Shown)
			{
				return InstructionState.Done;
			}
			if (++_frames < Ui.DefaultFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: the map is " + (Shown ? "not shown" : "still shown"), LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Waits until the map is shown in the in-game menu's place (the menu gone) and the game's time runs.</summary>
	public class MapInTheMenusPlace : AbstractBootInstruction
	{
		int _frames;
		float? _from;

		public override InstructionState Run()
		{
			if (WorldMap.Instance.MenuActive && !GuiDisplayer.GetSingleton().IsTypeShowing(typeof(GameMenuUi)))
			{
				_from = _from ?? Time.time;
				if (Time.time - _from.Value >= 0.5f)
				{
					return InstructionState.Done;
				}
			}
			if (++_frames < Ui.DefaultFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: map shown " + WorldMap.Instance.MenuActive + ", menu shown " + GuiDisplayer.GetSingleton().IsTypeShowing(typeof(GameMenuUi)) + ", time " + Time.time + " from " + _from, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>
	/// Once the loaded campaign's fleets are up: the player's fleet has the saved number of orders (Orders), the last
	/// at least 100 m away, and has moved 15 m nearer to it.
	/// </summary>
	public class FleetCarriesOnToItsOrder : AbstractBootInstruction
	{
		public int Orders { get; set; } = 1;
		public int MaxFrames { get; set; } = 2 * Ui.DefaultFrames;
		int _frames;
		Fleet _fleet;
		double _distance;
		int _orders;

		public override InstructionState Run()
		{
			if (_fleet == null)
			{
				_fleet = FleetManager.Instance.fleets.FirstOrDefault(f => f.FactionId == GAME_STATE.MyTeam && f.ForceCount > 0);
				_distance = _fleet == null ? 0 : (_fleet.Get_I_fleetOrders().GetOrderUniversalPosition() - _fleet.UniversalPosition).magnitude;
				_orders = _fleet == null ? 0 : _fleet.Get_I_fleetOrders().GetNumberOfOrders();
			}
			else if (_orders == Orders && _distance >= 100 && _distance - (_fleet.Get_I_fleetOrders().GetOrderUniversalPosition() - _fleet.UniversalPosition).magnitude >= 15)
			{
				AdvLogger.LogInfo("UI driver: " + _fleet.Name + " carries on to its order at " + _fleet.Get_I_fleetOrders().GetOrderUniversalPosition() + ", now at " + _fleet.UniversalPosition, LogOptions.ConsoleText);
				return InstructionState.Done;
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: the loaded fleet " + _fleet?.Name + " at " + _fleet?.UniversalPosition + " has the order " + _fleet?.Get_I_fleetOrders().GetOrderUniversalPosition()
				+ " (" + _fleet?.Get_I_fleetOrders().GetNumberOfOrders() + " orders, " + _orders + " and " + _distance + " m away when loaded)", LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Waits until the battle runs with a vehicle of each side in play.</summary>
	public class BothForcesInPlay : AbstractBootInstruction
	{
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		public override InstructionState Run()
		{
			List<Force> inPlay = ForceManager.Instance.forces.Where(f => f.IsInPlay && f.C != null && !f.C.Destroyed).ToList();
			if (BattleOrchestrator.Battling && inPlay.Any(f => f.FactionId == GAME_STATE.MyTeam) && inPlay.Any(f => f.FactionId != GAME_STATE.MyTeam))
			{
				AdvLogger.LogInfo("UI driver: in play " + string.Join(", ", inPlay.Select(f => f.Name + " at " + f.C.CentreOfMass)), LogOptions.ConsoleText);
				return InstructionState.Done;
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: battle " + BattleOrchestrator.Instance.BattleState + ", forces " + string.Join(", ", ForceManager.Instance.forces.Select(f => f.Name + " " + f.State)), LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>
	/// Waits until a vehicle in play of another faction than the player's has a player's vehicle as its AI's target, has
	/// gone 25 m under its propeller and has fired its cannon (its fire time is set: a shell loaded and fired within one
	/// frame leaves its loaded count as it was).
	/// </summary>
	public class EnemyFightsThePlayer : AbstractBootInstruction
	{
		public int MaxFrames { get; set; } = 2 * Ui.DefaultFrames;
		int _frames;
		Vector3? _from;
		bool _fired;

		public override InstructionState Run()
		{
			MainConstruct enemy = StaticConstructablesManager.constructables.FirstOrDefault(c => !c.Destroyed && c.GetTeam() != GAME_STATE.MyTeam);
			AIMainframe mainframe = enemy?.AllBasics.AliveAndDead.Blocks.OfType<AIMainframe>().FirstOrDefault(b => b.IsAlive);
			TargetObject target = (mainframe?.Node?.targetManager as AITargetManager)?.GetPrimaryTarget();
			WorldWarCannon cannon = enemy?.AllBasics.AliveAndDead.Blocks.OfType<WorldWarCannon>().FirstOrDefault();
			Propeller propeller = enemy?.AllBasics.AliveAndDead.Blocks.OfType<Propeller>().FirstOrDefault();
			_fired |= cannon != null && cannon._lastFireTime.HasBeenSet();
			_from = _from ?? enemy?.CentreOfMass;
			float gone = enemy == null ? 0f : (enemy.CentreOfMass - _from.Value).magnitude;
			bool aimsAtPlayer = target != null && !target.IsNull() && target.GetTeam() == GAME_STATE.MyTeam;
			if (aimsAtPlayer && gone >= 25f && propeller != null && propeller.Propulsion.ControlValueNow > 0f && _fired)
			{
				AdvLogger.LogInfo("UI driver: " + enemy.GetName() + " went " + gone.ToString("0") + " m at its target " + target.GetTargetCom() + ", firing", LogOptions.ConsoleText);
				return InstructionState.Done;
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: the enemy " + enemy?.GetName() + " aims at the player " + aimsAtPlayer + ", went " + gone + " m, fired " + _fired, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Waits until the battle is over and a force of the campaign is lost (a dead blueprint) or damaged.</summary>
	public class BattleResult : AbstractBootInstruction
	{
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		public override InstructionState Run()
		{
			Force hit = ForceManager.Instance.forces.FirstOrDefault(f => f.State == enumForceState.Blueprint || f.ZENLELIX.StateOfRepair < 1f);
			if (BattleOrchestrator.Idle && hit != null)
			{
				AdvLogger.LogInfo("UI driver: after the battle " + hit.Name + " is " + hit.State + " at " + hit.ZENLELIX.StateOfRepair + " repair", LogOptions.ConsoleText);
				return InstructionState.Done;
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: battle " + BattleOrchestrator.Instance.BattleState + ", forces " + string.Join(", ", ForceManager.Instance.forces.Select(f => f.Name + " " + f.State + " " + f.ZENLELIX.StateOfRepair)), LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Cancels the text pop-up in front (its Cancel).</summary>
	public class CancelPopup : AbstractBootInstruction
	{
		public int MaxFrames { get; set; } = Ui.DefaultFrames;
		int _frames;

		public static string Step()
		{
			return Ui.Step("CancelPopup");
		}

		public override InstructionState Run()
		{
			if (GuiPopUp.Instance.Current is PopupTextInput popup)
			{
				AdvLogger.LogInfo("UI driver: cancelling the pop-up " + popup.Title, LogOptions.ConsoleText);
				popup.Answer(popup.Text, false);
				return InstructionState.Done;
			}
			if (++_frames < MaxFrames)
			{
				return InstructionState.InProgress;
			}
			AdvLogger.LogError("UI driver: no text pop-up to cancel within " + MaxFrames + " frames", LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>The rules the campaign and adventure jobs rest on: the shipped planet that offers them, and the saved AI state.</summary>
	public class CampaignAdventureRuleTests
	{
		static readonly string Streaming = Path.Combine(GameRun.GameFolder, "data-root", "Data", "StreamingAssets");

		/// <summary>
		/// The shipped Neter offers one campaign, in which a faction is AI-controlled; every design (the enemies an
		/// adventure or campaign spawns, and faction 0's "adventure raft") has its own blueprint shipped, so none falls
		/// back to the 404 blueprint.
		/// </summary>
		[Fact]
		public void ShippedPlanet_HasACampaignWithAnAiFactionAndDesignsWhoseBlueprintsShip()
		{
			PlanetFile file = new PlanetFile(new FilesystemFileSource(Path.Combine(Streaming, "Worlds", "Neter.planet")));
			InstanceSpecifications campaigns = file.LoadCampaign();
			FactionSpecifications factions = file.LoadFaction();

			InstanceSpecification campaign = Assert.Single(campaigns.Instances);
			Assert.Equal(InstanceType.Campaign, campaign.Header.Type);
			Assert.Contains(campaign.Factions.Factions, f => f.eController == FactionController.AI_General && factions.Factions.Any(s => s.Id.Id == f.Id.Id && s.Designs.DesignCount > 0));
			Assert.Contains(factions.Factions[0].Designs.Designs, d => d.Name == "adventure raft");
			foreach (WorldSpecificationFactionDesign design in factions.Factions.SelectMany(f => f.Designs.Designs))
			{
				Assert.True(File.Exists(Path.Combine(Streaming, "Blueprints", design.Filename + ".blueprint")), design.Name);
			}
		}

		/// <summary>
		/// A campaign's saved AI state is taken back only when it carries a version no older than the oldest the game
		/// can read; one without a version, or older, is left (the campaign then makes a fresh one).
		/// </summary>
		[Fact]
		public void SavedAiState_IsTakenBackOnlyFromAReadableVersion()
		{
			Get.Game.SetVersion(FtdVersion.Major, FtdVersion.Minor, FtdVersion.Subordinate, 2, 4, 0);
			string folder = Directory.CreateTempSubdirectory("ai").FullName;
			PlanetFileSaveLoad saveLoad = new PlanetFileSaveLoad();

			FilesystemFileSource current = new FilesystemFileSource(Path.Combine(folder, "current.state"));
			ExecutionManager saved = new ExecutionManager { DifficultySetting = 2f };
			saved.PreSave();
			current.SaveData(saved, Formatting.Indented, PreserveReferencesHandling.Objects);
			Assert.Equal(2f, saveLoad.LoadAiFromFile(current).DifficultySetting);

			FilesystemFileSource old = new FilesystemFileSource(Path.Combine(folder, "old.state"));
			old.SaveData(new ExecutionManagerVersionOnly { SavedVersion = new Version(3, 0, 4, 0) });
			Assert.Null(saveLoad.LoadAiFromFile(old));

			FilesystemFileSource none = new FilesystemFileSource(Path.Combine(folder, "none.state"));
			File.WriteAllText(none.FilePath, "{}");
			Assert.Null(saveLoad.LoadAiFromFile(none));
		}
	}
}
