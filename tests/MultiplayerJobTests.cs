using System.IO;
using System.Linq;
using System.Reflection;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Multiplayer.Synch;
using SeltaVel.Ui.Consoles;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The multiplayer jobs, each run through the game's start on the shipped planet: hosting a game through its lobby
	/// to a match, back to the lobby and closing the server; joining (the host list, a wrong password, a host that is
	/// not there). The engine's network stand-in has no transport between processes, so a run joins the game it hosts.
	/// </summary>
	public class MultiplayerJobTests
	{
		// 80 frames a second once the game has set its frame rate: a minute.
		const int Frames = 4800;

		static string Slide(string label, float value)
		{
			return Ui.Step("UiSlide", "Label", label, "Value", value);
		}

		/// <summary>Hosting as a user does it: the host menu's options, then "Host Game!".</summary>
		static string[] Host(int players)
		{
			return new[]
			{
				Ui.Click("Multiplayer"), Ui.Click("Host multiplayer"), Ui.Type("Game Name:", ""), Ui.Type("Password (optional):", "pw"),
				Slide("Players:", players), Ui.Click("Host Game!")
			};
		}

		[Fact]
		public void Host_ThroughTheLobbyToAMatchAndBackThenCloseTheServer()
		{
			GameRun run = GameRun.Script(Frames, Host(3).Concat(new[]
			{
				// The lobby counts the player limit chosen in the host menu.
				Ui.See("Players [1/3]"), Ui.Click("Map Select"), Ui.Click("Neter multiplayer"), Ui.Click("Strategy"),
				Ui.Click("New Spawn Point"), Ui.Click("Start Game!"),
				// The countdown starts the match; the in-game menu's multiplayer tab ends it.
				Ui.NotSee("Starting in"), Ui.Frames(20), Ui.Event("GameMenuDesired"), Ui.Click("Return to lobby"),
				Ui.See("Start Game!"), Ui.Click("Close server"), Ui.NotSee("Start Game!"), Ui.Click("Multiplayer"), Ui.See("Host multiplayer"),
				GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains("MATCH START", run.Output);
		}

		/// <summary>
		/// In a hosted match, the in-game menu's "Load vehicle" sends the picked design as a blueprint transfer and a spawn
		/// request, and the design spawns; the game goes on running.
		/// </summary>
		[Fact]
		public void Host_LoadVehicleInTheMatchSpawnsThePickedDesign()
		{
			GameRun run = GameRun.Script(Frames, Host(2).Concat(new[]
			{
				Ui.Click("Map Select"), Ui.Click("Neter multiplayer"), Ui.Click("Strategy"), Ui.Click("New Spawn Point"), Ui.Click("Start Game!"),
				Ui.NotSee("Starting in"), Ui.Frames(20), Ui.Event("GameMenuDesired"), Ui.Click("Load vehicle"), Ui.Step("TreePick", "Label", "Built In"),
				Ui.Step("TreePick", "Label", "Custom Battle"), Ui.Step("TreePick", "Label", "Gunboat"),
				Ui.Click("Load (will take a moment) Gunboat"), Ui.Step("SeeVehicles", "Name", "Gunboat", "Count", 1, "Blocks", 55), Ui.Frames(100), GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// A host who starts the match without picking a spawn point is still placed: the load goes on and the match
		/// runs.
		/// </summary>
		[Fact]
		public void Host_StartWithoutPickingASpawnPointStillLoadsTheMatch()
		{
			GameRun run = GameRun.Script(Frames, Host(2).Concat(new[]
			{
				Ui.Click("Map Select"), Ui.Click("Neter multiplayer"), Ui.Click("Strategy"), Ui.Click("Start Game!"),
				Ui.NotSee("Starting in"), Ui.Frames(20), Ui.Event("GameMenuDesired"), Ui.Click("Return to lobby"), Ui.See("Start Game!"),
				GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("NullReferenceException", run.Output);
		}

		/// <summary>A fleet deletion the server orders removes the fleet on the client, as a force deletion removes the force.</summary>
		[Fact]
		public void Client_FleetDeletedByTheServerIsRemoved()
		{
			GameRun run = GameRun.Script(Frames, Host(2).Concat(new[]
			{
				Ui.Click("Map Select"), Ui.Click("Neter multiplayer"), Ui.Click("Strategy"), Ui.Click("New Spawn Point"), Ui.Click("Start Game!"),
				Ui.NotSee("Starting in"), Ui.Frames(20), Ui.Event("GameMenuDesired"), Ui.Click("Load vehicle"), Ui.Step("TreePick", "Label", "Built In"),
				Ui.Step("TreePick", "Label", "Custom Battle"), Ui.Step("TreePick", "Label", "Gunboat"), Ui.Click("Load (will take a moment) Gunboat"),
				Ui.Step("DeleteFleetAsTheServerOrders"), GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>A shell design the host sends (its part types, as the host writes them) is listed once on the client.</summary>
		[Fact]
		public void Client_ShellDesignFromTheHostIsListedOnce()
		{
			MemoryStream parts = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(parts);
			writer.Write(2);
			writer.Write((int)ShellModuleType.HeWarhead);
			writer.Write((int)ShellModuleType.PropellantCasing);
			ObjectId modelId = new ObjectId(true);
			ShellModelMasterList.Instance.ReceiveShell(parts.ToArray(), modelId, 0);
			Assert.Single(ShellModelMasterList.Instance.Shells, t => t.ModelId == modelId);
		}

		[Fact]
		public void Join_WrongPasswordThenAHostThatIsNotThere_ThenAGameHostedWithoutAPassword()
		{
			GameRun run = GameRun.Script(Frames, Host(2).Concat(new[]
			{
				Ui.See("Start Game!"),
				// The game's own join step looks the host up by name: the empty name became the host menu's default.
				GameRun.Step("JoinServer", "\"ServerName\":\"New game\",\"ServerPassword\":\"wrong\""),
				Ui.See("Error: InvalidPassword"),
				// The failed connection shut the server down (the listener tells the host menu); its listing is left.
				Ui.Click("Join!"), Ui.See("Error: ConnectionFailed"),
				Ui.Click("Refresh"), Ui.NotSee("Planet found!"), Ui.NotSee("Join!"),
				// A game hosted next without a password takes none: the join reaches the server (which cannot take itself in).
				Ui.Click("Multiplayer"), Ui.Click("Host multiplayer"), Ui.Type("Password (optional):", ""), Ui.Click("Host Game!"), Ui.See("Start Game!"),
				GameRun.Step("JoinServer", "\"ServerName\":\"New game\",\"ServerPassword\":\"\""), Ui.See("Error: AlreadyConnectedToServer"),
				GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}
	}

	/// <summary>Plays the client's part (its RPC handler) of a deletion the server orders for the first fleet, and checks the fleet is gone.</summary>
	public class DeleteFleetAsTheServerOrders : AbstractBootInstruction
	{
		int _frames;

		public override InstructionState Run()
		{
			Fleet fleet = FleetManager.Instance.fleets.FirstOrDefault();
			if (fleet == null)
			{
				return ++_frames < Ui.DefaultFrames ? InstructionState.InProgress : StepFailure.Fail("no fleet to delete");
			}
			new FleetDeletion_Client().EnsureFleetDeleted(fleet.Id);
			return FleetManager.Instance.GetFleetByID(fleet.Id) == null ? InstructionState.Done : StepFailure.Fail("fleet " + fleet.Id + " is kept after the server deleted it");
		}
	}

	/// <summary>Sets the number slider of the label (its shown text contains the label) to a value, as a user drags it.</summary>
	public class UiSlide : UiStep
	{
		public float Value { get; set; }

		protected override bool Try()
		{
			foreach (IInterpretter slider in UiWalker.Shown().Where(i => i.GetType().GetMethod("SetValue", new[] { typeof(float) }) != null))
			{
				if (UiWalker.Matches(slider.ToString(), Label, true))
				{
					AdvLogger.LogInfo("UI driver: sliding " + slider + " to " + Value, LogOptions.ConsoleText);
					slider.GetType().GetMethod("SetValue", new[] { typeof(float) }).Invoke(slider, new object[] { Value });
					return true;
				}
			}
			return false;
		}

		protected override string Describe()
		{
			return "no slider \"" + Label + "\" to slide";
		}
	}
}
