using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.Persistence;
using Newtonsoft.Json.Linq;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.StructuralGeneration;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.CustomBattleMode;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Vehicles in play, in custom battles of the shipped blueprints run through the game's start: a gunboat moves under its
	/// own propeller, and the despawn rules remove a vehicle whose AI is shot away but not a sound one.
	/// </summary>
	public class VehiclesInPlayJobTests
	{
		const int Frames = 4800;

		/// <summary>Runs the battle of the two teams' shipped blueprints with the steps after its launch.</summary>
		static GameRun Battle(string team1, string team2, float timeLimit, params string[] steps)
		{
			return Battle(team1, team2, timeLimit, 1000f, steps);
		}

		static GameRun Battle(string team1, string team2, float timeLimit, float apart, params string[] steps)
		{
			GameRun run = new GameRun();
			CustomBattleSettings settings = new CustomBattleSettings(true);
			settings.Teams[0].AddBlueprint(new CustomBattleBlueprint(team1));
			settings.Teams[1].AddBlueprint(new CustomBattleBlueprint(team2));
			settings.MaterialsPerTeam = 10000f;
			settings.SpawnDistanceBetweenTeams = apart;
			settings.Rules.TimeLimit.Enabled = true;
			settings.Rules.TimeLimit.Value = timeLimit;
			string path = Path.Combine(run.Folder, "Battle.customBattle");
			new CustomBattleSettingsFile(new FilesystemFileSource(path)).Save(settings);
			DesignerJobTests.RunScript(run, new[] { GameRun.Step("CustomBattle"), GameRun.Step("LoadCustomBattleFileAndLaunch",
				"\"FileToLoad\":" + JValue.CreateString(path).ToString(Newtonsoft.Json.Formatting.None)) }.Concat(steps).ToArray());
			return run;
		}

		[Fact]
		public void Gunboat_MovesUnderItsOwnPropeller()
		{
			// The gunboat's circling card steers it round the Vanguard (which has no ammunition to answer with).
			GameRun run = Battle("Built In/Custom Battle/Gunboat", "Built In/Neter/DWG/Vanguard", 300f, Ui.Step("SeeGunboatMove"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("moved 10 m under its propeller", run.Output);
			Assert.DoesNotContain("EXCEPTION", run.Output);
		}

		[Fact]
		public void Gunboats_TurnAsTheirAiAsks()
		{
			// At the default 1000 m each gunboat's circling AI asks for yaw; its rudder turns it until the AI asks no more.
			GameRun run = Battle("Built In/Custom Battle/Gunboat", "Built In/Custom Battle/Gunboat", 300f, Ui.Step("SeeGunboatsTurn"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Equal(6, run.Output.Split("as its AI asked").Length - 1);
		}

		[Fact]
		public void MissileGunboat_ItsMissileHitsTheEnemyAndDestroysBlocks()
		{
			// The shipped Missile Gunboat (the Gunboat with a missile controller on its weapon controller, a pad and three
			// gantries, and processing cards for its missiles' guidance, built on it in the designer) against the Vanguard
			// 400 m away: its AI fires the launcher, and a missile flies to the Vanguard and explodes on it.
			GameRun run = Battle("Built In/Custom Battle/Missile Gunboat", "Built In/Neter/DWG/Vanguard", 300f, 400f, Ui.Step("SeeMissileHit"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Missile: exploded on the Vanguard", run.Output);
			Assert.DoesNotContain("EXCEPTION", StartJobTests.Log(run));
		}

		[Fact]
		public void Despawn_RemovesTheVehicleWhoseAiIsShotAway_NotTheSoundOne()
		{
			// Two Vanguards; the second team's loses its AI mainframe. Once the clean-up rules have removed it, the first
			// team is the only one left (a removal of both, or of neither, leaves nobody the winner at the time limit).
			GameRun run = Battle("Built In/Neter/DWG/Vanguard", "Built In/Neter/DWG/Vanguard", 60f, Ui.Step("ShootAwayAi"),
				GameRun.Step("ListenForWinner"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.GameOutput != null, run.Output);
			Assert.Equal(0, (int)JObject.Parse(run.GameOutput)["Outputs"].Single()["WinningTeam"]);
		}

		[Fact]
		public void Consumables_AskedForMoreThanTheStock_TakeAllOfIt()
		{
			// A vehicle's pool left with 0.1 after fractional takes is asked for 1: the 0.1 is taken and 0.9 is still
			// needed (0.1 as a float lies above the stored 0.1, which must not leave the stock untouched).
			ConsumablesModule pool = new ConsumablesModule();
			pool.Maximum = 1000f;
			pool.Quantity = 0.1;
			float stillNeeded = pool.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(1f);
			Assert.Equal(0.9, stillNeeded, 4);
			Assert.Equal(0.0, pool.Quantity);
		}

		/// <summary>
		/// The first position recorded into an empty projection grid grows the bounds on both sides, so a block added
		/// there is found again.
		/// </summary>
		[Fact]
		public void ProjectionGrid_FirstBlockInAnEmptyGrid_IsFoundAgain()
		{
			MultiBlocksArray grid = new MultiBlocksArray();
			grid.EnsureThatBlockCanBeRecordedInArray(new SeltaVel.Core.Types.Vector3i(0, 0, 0));
			grid.AddBlock(0, 0, 0, null, Vector3.zero);
			ProjectedBlock[] found = new ProjectedBlock[MultiBlocksArray.MAX_NB_BLOCKS_PER_CELL];
			Assert.Equal(1, grid.GetBlocks(0, 0, 0, ref found));
		}

		[Fact]
		public void OldControlSet_KeepsARequestInTheFortressMode()
		{
			Depreciated.ControlSet controls = new Depreciated.ControlSet();
			controls.MakeRequest(Depreciated.ControlModes.fortress, Depreciated.ControlType.Up, 0.5f);
			Assert.Equal(0.5f, controls.GetInput(Depreciated.ControlModes.fortress, Depreciated.ControlType.Up));
		}

		[Fact]
		public void StructuralDuplicates_NewBeamsTakeTheHealthScalingOfTheirLength()
		{
			// The shapes' generation into an empty mod makes each material's 4m beam anew; its health scaling is that of
			// its four cells (1.2), not of the new duplicator's missing size.
			GameRun run = GameRun.Script(600, Ui.Step("GenerateNewBeams"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("4m beams scaled 1.2", run.Output);
		}

		[Fact]
		public void ExplosionCellSearch_EndsForAnAxisAlignedRayThroughLiveBlocks()
		{
			// Two live blocks one behind the other; tracing straight along z from the first must reach the empty cell after
			// the second rather than loop forever on the zero x and y components.
			BlockStorageDictionary3D<Block> cells = new BlockStorageDictionary3D<Block>(16);
			cells.Write(new Vector3i(0, 0, 0), new Block());
			cells.Write(new Vector3i(0, 0, 1), new Block());
			Task<Vector3i> search = Task.Run(() => cells.FindEmptyCellInDirection(new Vector3i(0, 0, 0), Vector3.forward));
			Assert.True(search.Wait(5000), "the search did not end");
			Assert.Equal(new Vector3i(0, 0, 2), search.Result);
		}

		[Fact]
		public void WeaponDamageLogger_ReplacingAnotherWeaponsLayer_KeepsTheControllersLayerAbove()
		{
			// A weapon fires under a local weapon controller whose chain already holds another weapon's layer: the new
			// weapon's layer replaces only that layer, so the controller's ammo callback still fires.
			float controllerAmmo = 0f;
			var controller = new LwcDamageLogger(m => { }, a => controllerAmmo += a, e => { });
			IDamageLogger chain = controller.Decorate(new WeaponDamageLogger(m => { }, a => { }, e => { }).Decorate(new UselessDamageLogger()));
			IDamageLogger fired = new WeaponDamageLogger(m => { }, a => { }, e => { }).Decorate(chain);
			fired.AmmoUsed(5f);
			Assert.Same(controller, fired.BaseLogger);
			Assert.Equal(5f, controllerAmmo);
		}

		[Fact]
		public void AltitudeFuse_FiresAtItsOwnMinimumAltitudeParameter()
		{
			// The altitude fuse adds one parameter, its minimum altitude; outside a world it starts at -500 m.
			MissileAltitudeFuse fuse = new MissileAltitudeFuse(MissileSize.S, new UIParameterBag(0u));
			Assert.Equal(-500f, fuse.MinimumAltitude);
		}
	}

	/// <summary>
	/// Waits until the gunboat in play has moved 10 m across the water from where it was first seen, with its propeller
	/// asked for drive.
	/// </summary>
	public class SeeGunboatMove : AbstractBootInstruction
	{
		Vector3? _start;
		int _frames;

		public override InstructionState Run()
		{
			MainConstruct gunboat = StaticConstructablesManager.constructables.FirstOrDefault(c => !c.Destroyed && c.GetName() == "Gunboat");
			Propeller propeller = gunboat?.AllBasics.AliveAndDead.Blocks.OfType<Propeller>().FirstOrDefault();
			if (propeller != null)
			{
				Vector3 now = gunboat.CentreOfMass;
				_start = _start ?? now;
				if (new Vector2(now.x - _start.Value.x, now.z - _start.Value.z).magnitude > 10f && propeller.Propulsion.ControlValueNow > 0f)
				{
					AdvLogger.LogInfo("Gunboat moved 10 m under its propeller, now at " + now, LogOptions.ConsoleText);
					return InstructionState.Done;
				}
			}
			return ++_frames < Ui.DefaultFrames ? InstructionState.InProgress : StepFailure.Fail("the gunboat has not moved 10 m: from "
				+ _start + " to " + gunboat?.CentreOfMass);
		}
	}

	/// <summary>
	/// Waits until each of the two gunboats in play has made three turns its AI asked for: while the AI's yaw request keeps
	/// to one side, the heading swings 3 degrees that way (from the furthest it went the other way), and the AI then asks
	/// no more, the heading it wanted reached.
	/// </summary>
	public class SeeGunboatsTurn : AbstractBootInstruction
	{
		const int Turns = 3;

		// Each gunboat's turn in progress: the side asked (0 when none), the heading when the AI began to ask, the least
		// it has turned that way since (negative when it went the other way), and the turns it made as asked.
		readonly Dictionary<MainConstruct, Vector4> _turns = new Dictionary<MainConstruct, Vector4>();
		int _frames;

		public override InstructionState Run()
		{
			foreach (MainConstruct gunboat in StaticConstructablesManager.constructables.Where(c => !c.Destroyed && c.GetName() == "Gunboat"))
			{
				float asked = gunboat.ControlsRestricted.Last.Axis(ControlType.YawRight, ControlType.YawLeft);
				Vector3 forward = gunboat.GameObject.myTransform.forward;
				float heading = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
				Vector4 turn = _turns.TryGetValue(gunboat, out Vector4 t) ? t : Vector4.zero;
				float turned = Mathf.DeltaAngle(turn.y, heading) * turn.x;
				if (Mathf.Abs(asked) < 0.05f)
				{
					if (turn.x != 0f && turned - turn.z >= 3f && ++turn.w <= Turns)
					{
						AdvLogger.LogInfo("Gunboat turned " + (turned - turn.z).ToString("0") + " degrees to the " + (turn.x > 0 ? "right" : "left") + " as its AI asked", LogOptions.ConsoleText);
					}
					turn = new Vector4(0f, 0f, 0f, turn.w);
				}
				else if (Mathf.Sign(asked) != turn.x)
				{
					turn = new Vector4(Mathf.Sign(asked), heading, 0f, turn.w);
				}
				else
				{
					turn.z = Mathf.Min(turn.z, turned);
				}
				_turns[gunboat] = turn;
			}
			if (_turns.Count(p => p.Value.w >= Turns) == 2)
			{
				return InstructionState.Done;
			}
			return ++_frames < 4000 ? InstructionState.InProgress : StepFailure.Fail("gunboats' turns as their AI asked: "
				+ string.Join(", ", _turns.Values.Select(v => v.w)));
		}
	}

	/// <summary>
	/// Waits until a missile in flight is gone within 10 m of the Vanguard (exploded on it) and the Vanguard has fewer live
	/// blocks (none once it is destroyed) than when that missile came within 30 m of it, then prints how many it lost.
	/// </summary>
	public class SeeMissileHit : AbstractBootInstruction
	{
		// Each missile in flight: where it was last seen, and the Vanguard's live blocks when it came within 30 m (-1 before).
		readonly Dictionary<Missile, (Vector3 Position, int Blocks)> _flying = new Dictionary<Missile, (Vector3, int)>();
		MainConstruct _vanguard;
		int _blocksBeforeHit = -1;
		int _frames;

		public override InstructionState Run()
		{
			_vanguard = _vanguard ?? StaticConstructablesManager.constructables.FirstOrDefault(c => c.GetName() == "Vanguard");
			if (_vanguard == null)
			{
				return ++_frames < Ui.DefaultFrames ? InstructionState.InProgress : StepFailure.Fail("no Vanguard in play");
			}
			int blocks = _vanguard.Destroyed ? 0 : _vanguard.AllBasics.AliveAndDead.Blocks.Count(b => b.IsAlive);
			if (_blocksBeforeHit > blocks)
			{
				AdvLogger.LogInfo("Missile: exploded on the Vanguard, " + (_blocksBeforeHit - blocks) + " of its " + _blocksBeforeHit + " blocks lost", LogOptions.ConsoleText);
				return InstructionState.Done;
			}
			foreach (Missile gone in _flying.Keys.Where(m => !m).ToList())
			{
				if (_flying[gone].Blocks >= 0 && _vanguard.AABB.Contains(_flying[gone].Position, 10f))
				{
					_blocksBeforeHit = _flying[gone].Blocks;
				}
				_flying.Remove(gone);
			}
			foreach (Missile missile in Objects.Instance.Missiles.Objects)
			{
				int near = _flying.TryGetValue(missile, out var seen) ? seen.Blocks : -1;
				_flying[missile] = (missile.Position, near < 0 && _vanguard.AABB.Contains(missile.Position, 30f) ? blocks : near);
			}
			return ++_frames < 4000 ? InstructionState.InProgress : StepFailure.Fail("no missile exploded on the Vanguard");
		}
	}

	/// <summary>
	/// Generates every shape of the structural materials into a new, empty mod (none made before, so each is made anew)
	/// and prints the health scaling of the 4m beams made.
	/// </summary>
	public class GenerateNewBeams : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			// The game's own mods hold no duplicators, so the configured cache of them is an empty list.
			Configured.i.Get<ModificationComponentContainerItemDuplcateAndChange>().CachedComponents ??= new List<ItemDuplicateAndChangeDefinition>();
			Modification mod = new Modification(Directory.CreateTempSubdirectory("mod").FullName + "/");
			new GenerateStructuralDuplicates(mod).GenerateEverything(true);
			List<float> scalings = mod.Get<ModificationComponentContainerItemDuplcateAndChange>().Components
				.Where(d => d.DragSettings.Geometry == BlockGeometry.square1X3).Select(d => d.HealthScaling).Distinct().ToList();
			AdvLogger.LogInfo("4m beams scaled " + string.Join(", ", scalings), LogOptions.ConsoleText);
			return InstructionState.Done;
		}
	}

	/// <summary>Destroys the AI mainframe of the second vehicle in play, with the game's block damage, as a shell of the first would.</summary>
	public class ShootAwayAi : AbstractBootInstruction
	{
		int _frames;

		public override InstructionState Run()
		{
			List<MainConstruct> vehicles = StaticConstructablesManager.constructables.Where(c => !c.Destroyed).ToList();
			Block mainframe = vehicles.Count == 2 ? vehicles[1].AllBasics.AliveAndDead.Blocks.FirstOrDefault(b => b is AIMainframe && b.IsAlive) : null;
			if (mainframe == null)
			{
				return ++_frames < Ui.DefaultFrames ? InstructionState.InProgress : StepFailure.Fail("no second vehicle with an AI mainframe");
			}
			mainframe.ApplyDamage(new FractionalHealthDamageDescription(vehicles[0].GunnerReward, 1f));
			return InstructionState.Done;
		}
	}
}
