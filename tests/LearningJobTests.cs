using System;
using System.Linq;
using System.Reflection;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Ftd.LearningMaterial.KnowledgeBase;
using SeltaVel.Ftd.LearningMaterial.Tutorials;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Control;
using SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;
using SeltaVel.Common.Controls;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The learning jobs on the shipped data: Learn to play opens the manual and the build guides with their shipped
	/// entries, the designer's in-game menu opens the build guides, Basic training passes its first key step and fires
	/// its fort's gun, and its two planes fly in from the East, where the gun, the view on one at a time, brings each down and the card ends, "Build your boat" runs its first steps, both restart from
	/// the in-game menu, Captain your boat seats the avatar, raises Main drive with its keys and sets its propeller as a pusher from behind the boat,
	/// and ends with its missiles fired at the Vanguard (its pads then reload from its ammo barrel),
	/// "Build your boat" and "Automate your boat" run their building steps with the help key, the Steam Engines card's parts
	/// placed on their marks make a working steam engine, and qualification, opened
	/// from the main menu, tests a shipped vehicle to a result on its Monitor.
	/// </summary>
	public class LearningJobTests
	{
		const int Frames = 4800;

		[Fact]
		public void LearnToPlay_OpensTheManualAndTheBuildGuidesShipped()
		{
			// The manual's index lists the shipped pages; a guide of the list opens on its stage, named with its title.
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Open manual"), Ui.See("Campaign"), Ui.Click("Boats"),
				Ui.Click("All build guides"), Ui.Click("APS Cannons"), Ui.See("APS Cannons"), Ui.See("Finish"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void DesignersMenu_OpensTheBuildGuidesShipped()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Designer Mode"), Ui.Frames(100), Ui.Event("GameMenuDesired"), Ui.Click("Open build guide"),
				Ui.Click("Boats"), Ui.See("Finish"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void BasicTraining_SpawnsItsFortPassesItsKeyStepAndRestarts()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Basic training"),
				Ui.Step("TutorialStepsDone", "Count", 1), Ui.Key("W"), Ui.Step("TutorialStepsDone", "Count", 2),
				Ui.Event("GameMenuDesired"), Ui.Click("Restart tutorial"), Ui.Frames(5),
				Ui.Step("TutorialStepsDone", "Count", 1), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 1 steps done, now on: Press <<W>> to move forwards.", run.Output);
			Assert.Contains("Tutorial: 2 steps done, now on: Press <<S>> to move backwards.", run.Output);
		}

		[Fact]
		public void BasicTraining_FiresTheFortsGunAtItsFireStepAndShootsDownBothPlanes()
		{
			// The keys its steps name, the camera flown 25 m off (W held in the third person view) and the view cycled
			// back to first person (Tab twice), E twice, the cursor, mouse look and pause, the weapon slot; the avatar
			// stands by the fire control computer, so the fire key fires the turret's cannons on the fort's ammunition.
			// The Dusters fly in; the view tracks the first (the card's first kill step's) with Fire held until it is down,
			// then the other, until the card ends.
			GameRun run = GameRun.Script(10000, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Basic training"),
				Ui.Step("TutorialStepsDone", "Count", 1), Ui.Key("W"), Ui.Key("S"), Ui.Key("A"), Ui.Key("D"), Ui.Key("Space"),
				Ui.Step("TutorialStepsDone", "Count", 7), Ui.Key("Tab"), Ui.Key("W", 200), Ui.Key("Tab"), Ui.Frames(20), Ui.Key("Tab"),
				Ui.Step("TutorialStepsDone", "Count", 11), Ui.Key("E"), Ui.Frames(10), Ui.Key("E"), Ui.Frames(5), Ui.Key("Mouse2"), Ui.Key("LeftAlt", 5),
				Ui.Key("P"), Ui.Key("P"), Ui.Key("Mouse2"), Ui.Key("Tab"), Ui.Step("TutorialStepsDone", "Count", 19), Ui.Key("RightArrow"),
				Ui.Step("TutorialStepsDone", "Count", 23), Ui.Key("Mouse1", 10), Ui.Step("TutorialStepsDone", "Count", 24, "MaxFrames", 10),
				Ui.Step("DustersFlyIn", "Distance", 200, "MaxFrames", 2000), Ui.Step("ShootDusters", "Count", 31, "MaxFrames", 6000), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 24 steps done, now on: We've mastered the basics just in time!", run.Output);
			Assert.Contains("Dusters: 2 flying west", run.Output);
			Assert.Contains("Tutorial: 31 steps done by shooting the Dusters", run.Output);
		}

		[Fact]
		public void CaptainYourBoat_SitsRaisesMainDriveAndSetsThePropellerAsAPusherFromBehindTheBoat()
		{
			// The avatar comes down onto its chair: it looks down at it with the mouse and sits with Q, holds W to
			// full Main drive, looks ahead, right and up (the propeller's line through the third person camera), takes
			// that camera with Tab and flies it back with S through the propeller to behind the boat, where Q opens the
			// propeller's interface; its "Pusher Preset" sets it to answer Main drive.
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Captain your boat in combat"),
				Ui.Step("TutorialStepsDone", "Count", 2), Ui.MouseMove(0, -6), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 3, "MaxFrames", 10),
				Ui.Key("W", 100), Ui.Step("TutorialStepsDone", "Count", 4, "MaxFrames", 10), Ui.MouseMove(1.3f, 7.6f),
				Ui.Step("TutorialStepsDone", "Count", 7, "MaxFrames", 3000), Ui.Key("Tab"), Ui.Step("TutorialStepsDone", "Count", 8, "MaxFrames", 10),
				Ui.Key("S", 20), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 9, "MaxFrames", 10), Ui.Click("Pusher Preset"),
				Ui.Step("TutorialStepsDone", "Count", 10, "MaxFrames", 10), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 10 steps done, now on: Great. Now close the UIs.", run.Output);
		}

		[Fact]
		public void CaptainYourBoat_FireKillsTheVanguardWithItsMissiles()
		{
			// On from the pusher preset with the keys its steps name (W and S together stop the drive; D and A turn the
			// rudder), the "AI" weapon slot chosen with the arrow key; the camera held on the Vanguard gives the missiles'
			// remote guidance its aim point on it, and Fire launches them up from their gantries: they turn onto it and
			// hit it, and the card ends; the pads reload from the boat's ammo barrel.
			GameRun run = GameRun.Script(10000, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Captain your boat in combat"),
				Ui.Step("TutorialStepsDone", "Count", 2), Ui.MouseMove(0, -6), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 3, "MaxFrames", 10),
				Ui.Key("W", 100), Ui.Step("TutorialStepsDone", "Count", 4, "MaxFrames", 10), Ui.MouseMove(1.3f, 7.6f),
				Ui.Step("TutorialStepsDone", "Count", 7, "MaxFrames", 3000), Ui.Key("Tab"), Ui.Step("TutorialStepsDone", "Count", 8, "MaxFrames", 10),
				Ui.Key("S", 20), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 9, "MaxFrames", 10), Ui.Click("Pusher Preset"),
				Ui.Step("TutorialStepsDone", "Count", 10, "MaxFrames", 10), Ui.Escape(), Ui.Step("TutorialStepsDone", "Count", 13, "MaxFrames", 1000),
				Ui.Key("S"), Ui.Step("TutorialStepsDone", "Count", 14, "MaxFrames", 10), Ui.Key("S", 250), Ui.Step("TutorialStepsDone", "Count", 15, "MaxFrames", 10),
				Ui.Key("W+S"), Ui.Step("TutorialStepsDone", "Count", 16, "MaxFrames", 10), Ui.Key("W", 300), Ui.Step("TutorialStepsDone", "Count", 18, "MaxFrames", 1000),
				Ui.Key("D"), Ui.Step("TutorialStepsDone", "Count", 19, "MaxFrames", 10), Ui.Key("A"), Ui.Step("TutorialStepsDone", "Count", 25, "MaxFrames", 4000),
				Ui.Key("RightArrow"), Ui.Step("TutorialStepsDone", "Count", 26, "MaxFrames", 10), Ui.Step("LookAtEnemy", "Frames", 40), Ui.Key("Mouse1", 10),
				Ui.Step("LookAtEnemy", "Frames", 2000), Ui.Step("TutorialStepsDone", "Count", 28, "MaxFrames", 800), Ui.Step("PadsLoaded"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 28 steps done", run.Output);
			Assert.Contains("Our Boat Small: 2 of 2 launch pads loaded", run.Output);
			Assert.DoesNotContain("EXCEPTION", StartJobTests.Log(run));
		}

		[Fact]
		public void BuildYourBoat_RunsItsFirstStepsAndRestarts()
		{
			// The boat is built in code, on the tutorial's own empty vehicle; its first steps are read, not keyed.
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Build your boat"),
				Ui.Step("TutorialStepsDone", "Count", 2), Ui.Event("GameMenuDesired"), Ui.Click("Restart tutorial"), Ui.Frames(5),
				Ui.Step("TutorialStepsDone", "Count", 1), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void BuildYourBoat_ItsBuildingStepDoesNotPassBeforeTheBoatIsBuilt()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Build your boat"),
				Ui.Step("AssessUnbuiltBuildingStep", "MaxFrames", 4000), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: the unbuilt building step passes: False", run.Output);
		}

		[Theory]
		[InlineData("Basics", "Build your boat")]
		[InlineData("Essentials", "Automate your boat")]
		public void BoatTutorials_RunTheirBuildingStepsWithNoException(string tab, string card)
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click(tab), Ui.Step("ClickCard", "Label", card),
				Ui.Step("TutorialBuildWithHelp", "MaxFrames", 4000), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", StartJobTests.Log(run));
		}

		/// <summary>
		/// The Steam Engines card's boat: its steps' parts placed with the build tool on the deck's marks of their colours
		/// make a steam engine whose boilers burn material into pressure, whose pistons turn the crank and whose turbines
		/// and generators charge the battery (emptied first: the card spawns its boat with a full one).
		/// </summary>
		[Fact]
		public void SteamEngines_PartsOnTheirMarksBuildPressureAndMakePower()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Engines"), Ui.Step("ClickCard", "Label", "Steam Engines"),
				Ui.Step("TutorialStepsDone", "Count", 0), Ui.Step("BuildKey"), Ui.Step("SteamPartsOnMarks"), Ui.Step("SteamEngineRuns"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Steam: boiler pressure", run.Output);
			Assert.DoesNotContain("EXCEPTION", StartJobTests.Log(run));
		}

		/// <summary>
		/// The Steam Engines card's turbines with their energy limit set below what their blades give: the bodies spin down
		/// only for the energy that goes to the battery, not for their uncapped output.
		/// </summary>
		[Fact]
		public void SteamEngines_TurbineBelowItsEnergyLimitDrainsOnlyWhatItGives()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Engines"), Ui.Step("ClickCard", "Label", "Steam Engines"),
				Ui.Step("TutorialStepsDone", "Count", 0), Ui.Step("BuildKey"), Ui.Step("SteamPartsOnMarks"), Ui.Step("SteamEngineRuns"),
				Ui.Step("TurbineAtHalfItsOutput"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Steam: turbine limited to", run.Output);
		}

		[Fact]
		public void TacticalControl_TargetsTheEnemyOnTheLeftByALeftClickOnItAndOpensTheMapByTheMouseWheel()
		{
			// The fleet interface's steps by their keys and buttons (orders by right clicks, a chain with shift); the
			// Rats spawn 400 m either side, beyond the boat's sonar, so the boat is sent toward the left one first; once
			// its sonar has the Rat among its AI's targets, the wheel raises the top-down camera and a left click on it
			// targets it. The steps up to the map's are then done for the player (each step's own action for it), and
			// the wheel raises the camera on above the map's threshold, where the map opens at its tactical level.
			GameRun run = GameRun.Script(12000, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Tactical control"),
				Ui.Step("TutorialStepsDone", "Count", 1, "MaxFrames", 2000), Ui.Key("E"), Ui.Step("TutorialStepsDone", "Count", 2), Ui.GuiClick("our boat"),
				Ui.Step("TutorialStepsDone", "Count", 3), Ui.GuiClick("patrol mode"), Ui.Step("TutorialStepsDone", "Count", 4), Ui.Frames(50),
				Ui.Step("UiMouseAheadOfTheSelection", "Distance", 100), Ui.Key("Mouse1"), Ui.Step("TutorialStepsDone", "Count", 6, "MaxFrames", 2000),
				Ui.Step("UiMouseAheadOfTheSelection", "Distance", 150), Ui.Key("Mouse1", 1, "LeftShift"),
				Ui.Step("UiMouseAheadOfTheSelection", "Distance", 200), Ui.Key("Mouse1", 1, "LeftShift"), Ui.Step("TutorialStepsDone", "Count", 7),
				Ui.GuiClick("Disable movement"), Ui.Step("TutorialStepsDone", "Count", 14, "MaxFrames", 4000), Ui.GuiClick("patrol mode"),
				Ui.Step("UiMouseOnVehicle", "Label", "Rat"), Ui.Key("Mouse1"), Ui.Step("TutorialBoatTargets", "Label", "Rat", "MaxFrames", 8000),
				Ui.Scroll(-0.1f, 10), Ui.Frames(80), Ui.Step("UiMouseOnVehicle", "Label", "Rat"), Ui.Key("Mouse0"),
				Ui.Step("TutorialStepsDone", "Count", 15, "MaxFrames", 10), Ui.Step("TutorialStepsDoneForThePlayer", "Count", 26),
				Ui.Scroll(-0.1f, 20), Ui.Step("TutorialStepsDone", "Count", 27, "MaxFrames", 100), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 15 steps done, now on: <<Left click>> on the enemy on the <<right>> to target it", run.Output);
			Assert.Contains("Tutorial: 27 steps done, now on: Scrolling out even further", run.Output);
		}

		[Fact]
		public void AiDeepDive_SpawnsItsPlaneWithEachControlSurfaceOnItsOwnAxis()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Essentials"), Ui.Step("ClickCard", "Label", "AI deep dive"),
				Ui.Step("TutorialStepsDone", "Count", 1, "MaxFrames", 2000), Ui.Step("PlaneSurfaces"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Duster for AI: 4 surfaces answer pitch alone, 2 roll alone, 1 yaw alone", run.Output);
		}

		[Fact]
		public void Qualification_TestsAShippedVehicleFromTheMainMenu()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Singleplayer"), Ui.Click("Qualification"), Ui.GuiClick("Built In"), Ui.GuiClick("Custom Battle"), Ui.GuiClick("Gunboat\nv1"),
				Ui.GuiClick("Add Gunboat to test set"), Ui.GuiClick("Test Setup"), Ui.GuiClick("Begin test"), Ui.GuiClick("End This Test Instance"),
				Ui.Step("QualificationResult"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Qualification: 1 vehicle under test, 1 test completed", run.Output);
		}
	}

	/// <summary>Clicks a learning card (a segment of Learn to play): the card is drawn with the engine's GUI, so the click is the action it holds.</summary>
	public class ClickCard : UiStep
	{
		protected override bool Try()
		{
			foreach (object card in UiWalker.Shown())
			{
				if (card is KnowledgeCard)
				{
					KnowledgeSegment segment = (KnowledgeSegment)typeof(KnowledgeCard).GetField("_segment", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(card);
					if (UiWalker.Matches(segment.Name, Label, false))
					{
						AdvLogger.LogInfo("UI driver: clicking card " + segment.Name, LogOptions.ConsoleText);
						((Action<KnowledgeSegment>)typeof(KnowledgeCard).GetField("_onClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(card))(segment);
						return true;
					}
				}
			}
			return false;
		}

		protected override string Describe()
		{
			return "no card \"" + Label + "\" to click";
		}
	}

	/// <summary>Waits until the running tutorial has completed the given number of its steps, and prints the step it is on.</summary>
	public class TutorialStepsDone : UiStep
	{
		public int Count { get; set; }

		protected override bool Try()
		{
			TutorialViewer viewer = TutorialViewer.i;
			if (viewer == null || viewer.Framework.Snippets.TakeWhile(s => s.IsCompleted).Count() < Count)
			{
				return false;
			}
			AdvLogger.LogInfo("Tutorial: " + Count + " steps done, now on: " + viewer.Framework.Snippets.FirstOrDefault(s => !s.IsCompleted)?.Text, LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "no tutorial with " + Count + " steps done";
		}
	}

	/// <summary>Waits until every launch pad of the tutorial's vehicle holds a missile, and prints how many do.</summary>
	public class PadsLoaded : UiStep
	{
		protected override bool Try()
		{
			MainConstruct boat = TutorialViewer.i?.Framework?.ConstructOfInterest;
			LaunchpadAbstract[] pads = boat == null ? new LaunchpadAbstract[0] : boat.AllBasics.AliveAndDead.Blocks.OfType<LaunchpadAbstract>().ToArray();
			if (pads.Length == 0 || pads.Any(p => !p.Loaded))
			{
				return false;
			}
			AdvLogger.LogInfo(boat.GetName() + ": " + pads.Length + " of " + pads.Length + " launch pads loaded", LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "no tutorial vehicle with every launch pad loaded";
		}
	}

	/// <summary>
	/// Has the running tutorial do its steps for the player, one a frame (each step's own action for the player, then
	/// done), until it has completed the given number of its steps.
	/// </summary>
	public class TutorialStepsDoneForThePlayer : AbstractBootInstruction
	{
		public int Count { get; set; }

		public override InstructionState Run()
		{
			TutorialSnippet next = TutorialViewer.i.Framework.Snippets.Take(Count).OfType<TutorialSnippet>().FirstOrDefault(s => !s.IsCompleted);
			if (next == null)
			{
				return InstructionState.Done;
			}
			next.DoItForMe();
			return InstructionState.InProgress;
		}
	}

	/// <summary>Counts the ailerons of the tutorial's plane by the one control axis each answers (its saved response).</summary>
	public class PlaneSurfaces : UiStep
	{
		protected override bool Try()
		{
			MainConstruct plane = TutorialViewer.i?.Framework?.ConstructOfInterest;
			if (plane == null)
			{
				return false;
			}
			Aileron[] surfaces = plane.AllBasics.AliveAndDead.Blocks.OfType<Aileron>().ToArray();
			int Alone(Func<AdvRespondingModuleVariableGoverner, float> axis) => surfaces.Count(a => axis(a.Responder) != 0f
				&& new[] { a.Responder.PitchScale.Us, a.Responder.RollScale.Us, a.Responder.YawScale.Us }.Count(f => f != 0f) == 1);
			AdvLogger.LogInfo(plane.GetName() + ": " + Alone(r => r.PitchScale.Us) + " surfaces answer pitch alone, " + Alone(r => r.RollScale.Us) + " roll alone, "
				+ Alone(r => r.YawScale.Us) + " yaw alone", LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "no tutorial plane";
		}
	}

	/// <summary>Waits until Basic training's two Dusters, spawned 800 m east of the fort, have flown the distance west, above the waves.</summary>
	public class DustersFlyIn : UiStep
	{
		public float Distance { get; set; }

		protected override bool Try()
		{
			MainConstruct[] dusters = StaticConstructablesManager.constructables.Where(c => c.GetName().Contains("Duster")).ToArray();
			if (dusters.Length < 2 || dusters.Any(c => c.CentreOfMass.x > 800f - Distance || c.AltitudeOfComAboveSeaWaveLevel < 2f))
			{
				return false;
			}
			AdvLogger.LogInfo("Dusters: " + dusters.Length + " flying west, at " + string.Join(", ", dusters.Select(c => c.CentreOfMass)), LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "no two Dusters " + Distance + " m west of their spawn";
		}
	}

	/// <summary>
	/// Turns the player's view and the camera (what the mouse turns) onto a Duster still flying, each frame, and holds Fire
	/// while the aim point is locked on it, as a user tracks a plane with the mouse: the northern one (the card's first kill
	/// step's) until it is down or diving, then the other; until the running tutorial has completed the given number of its steps.
	/// </summary>
	public class ShootDusters : UiStep
	{
		public int Count { get; set; }
		bool _held;

		protected override bool Try()
		{
			MainConstruct duster = StaticConstructablesManager.constructables.Where(c => c.GetName().Contains("Duster") && !c.Destroyed
				&& c.AltitudeOfComAboveSeaWaveLevel >= 2f && c.AllBasics.GetFractionAliveBlocks() >= 0.8f).OrderBy(c => c.VelocityVector.y < -10f).ThenBy(c => c.CentreOfMass.z < 0f).FirstOrDefault();
			PlayerProvidedAimPoint aim = UnityEngine.Object.FindObjectOfType<cControl>().Weapons.PlayerAimPoint;
			bool done = TutorialViewer.i.Framework.Snippets.TakeWhile(s => s.IsCompleted).Count() >= Count;
			if (duster != null && !done)
			{
				ClientInterface.GetInterface().Get_I_All_Movement().GetCamTransform().LookAt(duster.CentreOfMass);
				CameraManager.GetSingleton().TransformToMove.LookAt(duster.CentreOfMass);
			}
			bool fire = duster != null && !done && aim != null && aim.Construct != null && aim.Construct.iMain == duster;
			if (fire != _held)
			{
				if (fire)
				{
					UnityEngine.Input.PressKey(KeyCode.Mouse1);
				}
				else
				{
					UnityEngine.Input.ReleaseKey(KeyCode.Mouse1);
				}
				_held = fire;
			}
			if (done)
			{
				AdvLogger.LogInfo("Tutorial: " + Count + " steps done by shooting the Dusters", LogOptions.ConsoleText);
			}
			return done;
		}

		protected override string Describe()
		{
			return "no tutorial with " + Count + " steps done by shooting the Dusters";
		}
	}

	/// <summary>
	/// Plays the running tutorial's building steps as a user who presses Enter for help on each (BuildInstructionSnippet
	/// reads the key), every fourth frame, until every building step is done; then prints the step it is on.
	/// </summary>
	public class TutorialBuildWithHelp : UiStep
	{
		int _frame;

		protected override bool Try()
		{
			TutorialViewer viewer = TutorialViewer.i;
			if (viewer == null || !viewer.Framework.Snippets.OfType<BuildInstructionSnippet>().Any())
			{
				return false;
			}
			if (viewer.Framework.Snippets.FirstOrDefault(s => !s.IsCompleted) is BuildInstructionSnippet)
			{
				if (++_frame % 4 == 0)
				{
					Input.PressKey(KeyCode.Return);
				}
				else
				{
					Input.ReleaseKey(KeyCode.Return);
				}
				return false;
			}
			if (viewer.Framework.Snippets.OfType<BuildInstructionSnippet>().Any(s => !s.IsCompleted))
			{
				return false;
			}
			AdvLogger.LogInfo("Tutorial: building done, now on: " + viewer.Framework.Snippets.FirstOrDefault(s => !s.IsCompleted)?.Text, LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "building steps not done: " + TutorialViewer.i?.Framework.Snippets.FirstOrDefault(s => !s.IsCompleted)?.Text;
		}
	}

	/// <summary>Once the running tutorial is on its building step, with nothing built yet, prints whether assessing it says it passes.</summary>
	public class AssessUnbuiltBuildingStep : UiStep
	{
		protected override bool Try()
		{
			if (!(TutorialViewer.i?.Framework.Snippets.FirstOrDefault(s => !s.IsCompleted) is BuildInstructionSnippet step))
			{
				return false;
			}
			AdvLogger.LogInfo("Tutorial: the unbuilt building step passes: " + step.AssessCompletion(), LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "no tutorial on its building step";
		}
	}

	/// <summary>
	/// Places the Steam Engines card's parts with the build tool where its steps mark them: on each deck block painted in
	/// a step's colour, that step's part, facing the front (a piston on the outer of its two marks, facing the crank).
	/// </summary>
	public class SteamPartsOnMarks : AbstractBootInstruction
	{
		static readonly (string Item, Color Mark)[] Steps =
		{
			("Boiler (small)", new Color(1f, 0.5f, 0f)), ("Gearbox small", Color.black), ("Cased Crank", Color.green), ("Piston 2m", Color.blue),
			("Turbine generator (small)", new Color(0.3f, 0f, 0.5f)), ("Middle", new Color(1f, 0.4f, 0.8f)), ("Steam piping", Color.white),
			("Wheel", new Color(0f, 0.4f, 0f)), ("Generator", new Color(0f, 0f, 0.5f))
		};

		public override InstructionState Run()
		{
			cBuild build = cBuild.GetSingleton();
			MainConstruct boat = build.C.Main;
			foreach ((string name, Color mark) in Steps)
			{
				build.SetBlockToPlace(Configured.i.Get<ModificationComponentContainerItem>().Components.First(i => i.ComponentId.Name == name));
				foreach (Block deck in boat.AllBasics.AliveAndDead.Blocks.Where(b => b != null && b.LocalPosition.y == 0).ToList())
				{
					Color c = boat.Colors.Colors[deck.color];
					if (deck.color == 0 || new Vector3(c.r - mark.r, c.g - mark.g, c.b - mark.b).sqrMagnitude > 0.001f || (name == "Piston 2m" && Mathf.Abs(deck.LocalPosition.x) < 2))
					{
						continue;
					}
					Vector3 facing = name == "Piston 2m" ? new Vector3(-Mathf.Sign(deck.LocalPosition.x), 0, 0) : Vector3.forward;
					build.SetBuildMarkerLocalRotation(Quaternion.LookRotation(facing));
					build.buildMarker.transform.localPosition = new Vector3(deck.LocalPosition.x, 1, deck.LocalPosition.z);
					build.DoBuildMode();
					if (build.addRemove != enumAddRemove.add)
					{
						return StepFailure.Fail("the build tool cannot place a " + name + " above " + deck.LocalPosition + ": " + build.addRemove);
					}
					build.InstantiateBlock();
				}
			}
			AdvLogger.LogInfo("Steam: parts placed, the boat has " + boat.AllBasics.GetNumberBlocks() + " blocks", LogOptions.ConsoleText);
			return InstructionState.Done;
		}
	}

	/// <summary>
	/// Waits until the steam engine runs: the boilers burn material into pressure, the pipes carry it, the crank turns
	/// and the gearbox offers power; then empties the battery and waits until the generators have charged it again.
	/// </summary>
	public class SteamEngineRuns : UiStep
	{
		bool _emptied;

		protected override bool Try()
		{
			MainConstruct boat = cBuild.GetSingleton().C.Main;
			var sets = boat.NodeSetsRestricted;
			SteamBoilerNode boiler = sets.BoilerNodes.Nodes[0];
			SteamCrankNode crank = sets.SteamCrankNodes.Nodes[0];
			var energy = boat.GetForce().Energy;
			if (!_emptied)
			{
				if (boiler.StorageModule.Pressure <= 0 || boiler.LastBurned <= 0 || sets.SteamPipeNodes.Nodes[0].Pressure <= 0 || crank.CurrentRotationHz <= 0)
				{
					return false;
				}
				energy.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(energy.fQuantity);
				_emptied = true;
				return false;
			}
			if (energy.fQuantity <= 0)
			{
				return false;
			}
			AdvLogger.LogInfo("Steam: boiler pressure " + boiler.StorageModule.Pressure + ", burning " + boiler.LastBurned + " material/s, pipe pressure "
				+ sets.SteamPipeNodes.Nodes[0].Pressure + ", crank " + crank.CurrentRotationHz + " Hz, gearbox power " + boat.iBlockTypeStorage.SteamCrankGearboxStore[0].GetMaxPower()
				+ ", battery " + energy.fQuantity, LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "no running steam engine";
		}
	}

	/// <summary>
	/// Sets the first turbine generator's energy limit to half of what its bodies can give, keeps the battery empty, and
	/// after a few frames compares the energy the bodies drain from their spin with the limit.
	/// </summary>
	public class TurbineAtHalfItsOutput : UiStep
	{
		float _limit;
		float _drained;
		int _frames;

		protected override bool Try()
		{
			MainConstruct boat = cBuild.GetSingleton().C.Main;
			SteamTurbineNode node = boat.NodeSetsRestricted.SteamTurbineNodes.Nodes[0];
			var energy = boat.GetForce().Energy;
			energy.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(energy.fQuantity);
			if (_limit <= 0)
			{
				float output = node.FrontBody.MaxEnergyCreated + node.BackBody.MaxEnergyCreated;
				if (output < 2)
				{
					return false;
				}
				_limit = output / 2;
				node.GoverningBlock.Data.EnergyLimit.Us = _limit;
				return false;
			}
			if (++_frames < 40)
			{
				return false;
			}
			_drained = node.FrontBody.EnergyCreated + node.BackBody.EnergyCreated;
			if (_drained <= 0 || _drained > _limit * 1.001f)
			{
				return false;
			}
			AdvLogger.LogInfo("Steam: turbine limited to " + _limit + " energy/s, its bodies drain " + _drained, LogOptions.ConsoleText);
			return true;
		}

		protected override string Describe()
		{
			return "turbine bodies drain " + _drained + " energy/s at a limit of " + _limit;
		}
	}

	/// <summary>Waits until the running tutorial's boat has the vehicle of the force of that name among its AI's targets, and prints how far it is.</summary>
	public class TutorialBoatTargets : UiStep
	{
		protected override bool Try()
		{
			MainConstruct boat = ((TutorialFramework)TutorialViewer.i.Framework).ConstructOfInterest;
			foreach (AiNode node in boat.NodeSets.AiNodes.Nodes)
			{
				foreach (TargetObject target in node.targetManager.GetPrioritisedTargetList())
				{
					if (!target.IsNull() && target.C is MainConstruct c && c.GetForce().Name == Label)
					{
						AdvLogger.LogInfo("Tutorial: the boat's AI targets " + Label + " " + Mathf.RoundToInt((c.CentreOfMass - boat.CentreOfMass).magnitude) + " m away", LogOptions.ConsoleText);
						return true;
					}
				}
			}
			return false;
		}

		protected override string Describe()
		{
			return "the tutorial's boat has no target " + Label;
		}
	}

	/// <summary>
	/// Turns the player's view and the camera (what the mouse turns) onto the first vehicle of another team, each frame for
	/// the frames or until there is none, as a user holds the mouse on it.
	/// </summary>
	public class LookAtEnemy : AbstractBootInstruction
	{
		public int Frames { get; set; } = 1;
		int _frames;

		public override InstructionState Run()
		{
			MainConstruct enemy = StaticConstructablesManager.constructables.FirstOrDefault(c => !c.Destroyed && c.GetTeam() != GAME_STATE.MyTeam);
			if (enemy == null)
			{
				return InstructionState.Done;
			}
			ClientInterface.GetInterface().Get_I_All_Movement().GetCamTransform().LookAt(enemy.SafePosition);
			CameraManager.GetSingleton().TransformToMove.LookAt(enemy.SafePosition);
			return ++_frames < Frames ? InstructionState.InProgress : InstructionState.Done;
		}
	}

	/// <summary>Prints what the qualification Monitor shows of the tests: the vehicles under test, the completed tests and their score.</summary>
	public class QualificationResult : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			QualTestManager tests = QualificationMain.i.TestManager;
			AdvLogger.LogInfo("Qualification: " + tests.GetTestSpecificationGUIInterface().GetVUTManagerGUIInterface().VutCount + " vehicle under test, " + tests.GetCompletedTestCount()
				+ " test completed, score " + tests.GetAverageScore(false), LogOptions.ConsoleText);
			return InstructionState.Done;
		}
	}
}
