using System.Linq;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.Logger;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Story missions, through the UI from the main menu on the shipped planet (Neter's two missions): the locked
	/// second mission refuses, the first plays to a debrief with a result, with both fleets on the field and its mission time
	/// running, restarts, and returns to mission setup; the fleets fight and a vehicle's loss decides it; and a won mission is
	/// recorded as completed, which unlocks the next.
	/// </summary>
	public class MissionJobTests
	{
		const int Frames = 4800;

		static readonly string[] ToLoadout =
		{
			Ui.Click("Singleplayer"), Ui.Click("Story missions"), Ui.Click("Mission select"), Ui.See("First contact"),
			// The second mission is locked: picking it leaves the first selected (its tab keeps the first's name).
			Ui.Click("-locked-"), Ui.NotSee("Second contact"), Ui.Click("Loadout")
		};

		[Fact]
		public void StoryMission_EndsInADebrief_RestartsAndReturnsToMissionSetup()
		{
			// Launched without our only force, the mission is lost at once: the debrief offers the retry of a loss. Retried
			// with the force, both fleets are on the field and the in-game menu's mission time runs; the menu restarts the
			// mission, whose boats get under way within a few seconds (as at a fresh launch, however long the play before
			// lasted), and returns to the mission setup.
			GameRun run = GameRun.Script(Frames, ToLoadout.Concat(new[] {
				Ui.Click("Don't use"), Ui.Click("Launch mission"), Ui.See("Edit loadout and retry"),
				Ui.Click("Edit loadout and retry"), Ui.Click("Use default"), Ui.Click("Launch mission"), Ui.Step("SeeBothFleets"),
				Ui.Frames(640), Ui.NotSee("Edit loadout and retry"), Ui.Event("GameMenuDesired"), Ui.See("Mission time"),
				Ui.NotSee("Mission time: 0:00", 1), Ui.Click("Restart mission"), Ui.Click("Yes"), Ui.Frames(100),
				Ui.Step("SeeBothFleets", "Speed", 2, "MaxFrames", 300), Ui.NotSee("Edit loadout and retry"),
				Ui.Event("GameMenuDesired"), Ui.Click("Return to mission setup"), Ui.See("Launch mission"),
				GameRun.Step("CloseGame") }).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// F1, the key of the HUD's mission button (drawn while the cursor shows: the middle mouse button), opens the
		/// mission's information with its objectives and score, and Escape closes it (while it is shown the HUD draws none of
		/// its buttons, HUD.cs:286); the HUD draws beside it without throwing.
		/// </summary>
		[Fact]
		public void StoryMission_F1OpensTheMissionsInformationAndEscapeClosesIt()
		{
			GameRun run = GameRun.Script(Frames, ToLoadout.Concat(new[] {
				Ui.Click("Launch mission"), Ui.Frames(100), Ui.Key("Mouse2"), Ui.Key("F1"), Ui.See("Total score"), Ui.Frames(20),
				Ui.Escape(), Ui.NotSee("Total score"), GameRun.Step("CloseGame") }).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", StartJobTests.Log(run));
		}

		[Fact]
		public void WonMission_IsCompletedAndUnlocksTheNext()
		{
			GameRun run = GameRun.Script(Frames, ToLoadout.Concat(new[] {
				Ui.Click("Launch mission"), Ui.Frames(100), Ui.NotSee("Edit loadout and retry"), Ui.Step("DestroyTheEnemy"),
				Ui.See("Continue mission"), Ui.Click("Main menu"), Ui.Click("Singleplayer"), Ui.Click("Story missions"),
				Ui.Click("Mission select"), Ui.Click("Second contact"), GameRun.Step("CloseGame") }).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void FirstContact_TheFleetsFight_AndTheEnemysLostAiDecidesIt()
		{
			// The fleets' own detection and fire decide the mission as the shells fall, in 20 s to over 160 s of play: here
			// the gunboat and the Enemy's boat take each other as targets and fire, then the Enemy's boat loses its AI as to
			// a shell, and the clean-up removes it; the mission is decided (won, or lost if the Enemy's shells got there
			// first): the debrief's main menu is up, and the in-game menu gives the mission's time taken.
			GameRun run = GameRun.Script(Frames, ToLoadout.Concat(new[] {
				Ui.Click("Launch mission"), Ui.Step("FleetsFight"), Ui.Step("ShootAwayAi"), Ui.See("Main menu", 3 * Ui.DefaultFrames),
				Ui.Event("GameMenuDesired"), Ui.See("Mission time"), Ui.NotSee("Mission time: 0:00", 1), GameRun.Step("CloseGame") }).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}
	}

	/// <summary>Waits until vehicles of two teams are in play, moving at the given speed or faster (m/s).</summary>
	public class SeeBothFleets : AbstractBootInstruction
	{
		public float Speed;
		public int MaxFrames = Ui.DefaultFrames;
		int _frames;

		public override InstructionState Run()
		{
			if (StaticConstructablesManager.constructables.Where(c => c.VelocityVector.magnitude >= Speed).Select(c => c.GetTeam()).Distinct().Count() == 2)
			{
				return InstructionState.Done;
			}
			return ++_frames < MaxFrames ? InstructionState.InProgress : StepFailure.Fail("no vehicles of two teams in play at " + Speed + " m/s");
		}
	}

	/// <summary>
	/// Waits until each of the two vehicles in play has had the other as its AI's target and a cannon of theirs has fired
	/// (the first shell may take out the other's cannon or camera before that one fires).
	/// </summary>
	public class FleetsFight : AbstractBootInstruction
	{
		int _frames;
		int _aimed;
		bool _fired;

		public override InstructionState Run()
		{
			MainConstruct[] vehicles = StaticConstructablesManager.constructables.Where(c => !c.Destroyed).ToArray();
			for (int i = 0; i < vehicles.Length && vehicles.Length == 2; i++)
			{
				AIMainframe mainframe = vehicles[i].AllBasics.AliveAndDead.Blocks.OfType<AIMainframe>().FirstOrDefault(b => b.IsAlive);
				var target = (mainframe?.Node?.targetManager as AITargetManager)?.GetPrimaryTarget();
				if (target != null && !target.IsNull() && target.GetTeam() == vehicles[1 - i].GetTeam())
				{
					_aimed |= 1 << i;
				}
				_fired |= vehicles[i].AllBasics.AliveAndDead.Blocks.OfType<WorldWarCannon>().Any(w => w._lastFireTime.HasBeenSet());
			}
			if (_aimed == 3 && _fired)
			{
				return InstructionState.Done;
			}
			return ++_frames < 2 * Ui.DefaultFrames ? InstructionState.InProgress : StepFailure.Fail("both vehicles had the other as target " + (_aimed == 3) + ", fired " + _fired);
		}
	}

	/// <summary>What a fight the enemy lost leaves: the forces not of the player's team are gone.</summary>
	public class DestroyTheEnemy : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			foreach (Force force in ForceManager.Instance.forces.Where(f => f.FactionId != GAME_STATE.MyTeam).ToList())
			{
				AdvLogger.LogInfo("Destroying " + force.Name, LogOptions.ConsoleText);
				ForceManager.Instance.DeleteForce(force);
			}
			return InstructionState.Done;
		}
	}
}
