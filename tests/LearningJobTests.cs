using System;
using System.Linq;
using System.Reflection;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;
using SeltaVel.Ftd.LearningMaterial.KnowledgeBase;
using SeltaVel.Ftd.LearningMaterial.Tutorials;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Avatar;
using SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The learning jobs on the shipped data: Learn to play opens the manual and the build guides with their shipped
	/// entries, the designer's in-game menu opens the build guides, Basic training passes its first key step and fires
	/// its fort's gun, "Build your boat" runs its first steps, both restart from the in-game menu, Captain your boat
	/// seats the avatar, raises Main drive with its keys and sets its propeller as a pusher from behind the boat, and ends
	/// with its missiles fired at the Vanguard,
	/// "Build your boat" and "Automate your boat" run their building steps with the help key, and qualification, opened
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
		public void BasicTraining_FiresTheFortsGunAtItsFireStep()
		{
			// The keys its steps name, the camera flown 25 m off (W held in the third person view) and the view cycled
			// back to first person (Tab twice), E twice, the cursor, mouse look and pause, the weapon slot; the avatar
			// stands by the fire control computer, so the fire key fires the turret's cannon on the fort's ammunition.
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Basic training"),
				Ui.Step("TutorialStepsDone", "Count", 1), Ui.Key("W"), Ui.Key("S"), Ui.Key("A"), Ui.Key("D"), Ui.Key("Space"),
				Ui.Step("TutorialStepsDone", "Count", 7), Ui.Key("Tab"), Ui.Key("W", 200), Ui.Key("Tab"), Ui.Frames(20), Ui.Key("Tab"),
				Ui.Step("TutorialStepsDone", "Count", 11), Ui.Key("E"), Ui.Frames(10), Ui.Key("E"), Ui.Frames(5), Ui.Key("Mouse2"), Ui.Key("LeftAlt", 5),
				Ui.Key("P"), Ui.Key("P"), Ui.Key("Mouse2"), Ui.Key("Tab"), Ui.Step("TutorialStepsDone", "Count", 19), Ui.Key("RightArrow"),
				Ui.Step("TutorialStepsDone", "Count", 23), Ui.Key("Mouse1", 10), Ui.Step("TutorialStepsDone", "Count", 24, "MaxFrames", 10), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 24 steps done, now on: We've mastered the basics just in time!", run.Output);
		}

		[Fact]
		public void CaptainYourBoat_SitsRaisesMainDriveAndSetsThePropellerAsAPusherFromBehindTheBoat()
		{
			// The avatar drops through the deck under its chair: it looks up with the mouse and sits with Q, holds W to
			// full Main drive, looks ahead, right and up (the propeller's line through the third person camera), takes
			// that camera with Tab and flies it back with S through the propeller to behind the boat, where Q opens the
			// propeller's interface; its "Pusher Preset" sets it to answer Main drive.
			GameRun run = GameRun.Script(Frames, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Captain your boat in combat"),
				Ui.Step("TutorialStepsDone", "Count", 2), Ui.MouseMove(0, 6), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 3, "MaxFrames", 10),
				Ui.Key("W", 100), Ui.Step("TutorialStepsDone", "Count", 4, "MaxFrames", 10), Ui.MouseMove(1.3f, -4.4f),
				Ui.Step("TutorialStepsDone", "Count", 7, "MaxFrames", 3000), Ui.Key("Tab"), Ui.Step("TutorialStepsDone", "Count", 8, "MaxFrames", 10),
				Ui.Key("S", 20), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 9, "MaxFrames", 10), Ui.Click("Pusher Preset"),
				Ui.Step("TutorialStepsDone", "Count", 10, "MaxFrames", 10), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 10 steps done, now on: Great. Now close the UIs.", run.Output);
		}

		[Fact]
		public void CaptainYourBoat_FiresItsMissilesAtTheVanguardAndEnds()
		{
			// On from the pusher preset with the keys its steps name (W and S together stop the drive; D and A turn the
			// rudder), the "AI" weapon slot chosen with the arrow key; the camera held on the Vanguard gives the missiles'
			// remote guidance its aim point on it, and Fire launches them from their gantries: they fly to it while it is
			// looked at, and its kill rule passes.
			GameRun run = GameRun.Script(8000, Ui.Click("Learn to play"), Ui.Click("Basics"), Ui.Step("ClickCard", "Label", "Captain your boat in combat"),
				Ui.Step("TutorialStepsDone", "Count", 2), Ui.MouseMove(0, 6), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 3, "MaxFrames", 10),
				Ui.Key("W", 100), Ui.Step("TutorialStepsDone", "Count", 4, "MaxFrames", 10), Ui.MouseMove(1.3f, -4.4f),
				Ui.Step("TutorialStepsDone", "Count", 7, "MaxFrames", 3000), Ui.Key("Tab"), Ui.Step("TutorialStepsDone", "Count", 8, "MaxFrames", 10),
				Ui.Key("S", 20), Ui.Key("Q"), Ui.Step("TutorialStepsDone", "Count", 9, "MaxFrames", 10), Ui.Click("Pusher Preset"),
				Ui.Step("TutorialStepsDone", "Count", 10, "MaxFrames", 10), Ui.Escape(), Ui.Step("TutorialStepsDone", "Count", 13, "MaxFrames", 1000),
				Ui.Key("S"), Ui.Step("TutorialStepsDone", "Count", 14, "MaxFrames", 10), Ui.Key("S", 250), Ui.Step("TutorialStepsDone", "Count", 15, "MaxFrames", 10),
				Ui.Key("W+S"), Ui.Step("TutorialStepsDone", "Count", 16, "MaxFrames", 10), Ui.Key("W", 300), Ui.Step("TutorialStepsDone", "Count", 18, "MaxFrames", 1000),
				Ui.Key("D"), Ui.Step("TutorialStepsDone", "Count", 19, "MaxFrames", 10), Ui.Key("A"), Ui.Step("TutorialStepsDone", "Count", 25, "MaxFrames", 4000),
				Ui.Key("RightArrow"), Ui.Step("TutorialStepsDone", "Count", 26, "MaxFrames", 10), Ui.Step("LookAtEnemy", "Frames", 40), Ui.Key("Mouse1", 10),
				Ui.Step("LookAtEnemy", "Frames", 1200),
				Ui.Step("TutorialStepsDone", "Count", 27, "MaxFrames", 10), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("Tutorial: 27 steps done, now on: Well done! This tutorial is over", run.Output);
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

		[Fact]
		public void Qualification_TestsAShippedVehicleFromTheMainMenu()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Singleplayer"), Ui.Click("Qualification"), Ui.GuiClick("Built In"), Ui.GuiClick("Custom Battle"), Ui.GuiClick("Gunboat"),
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
