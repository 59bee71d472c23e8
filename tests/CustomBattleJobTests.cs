using System.IO;
using System.Linq;
using Assets.Scripts.Persistence;
using Newtonsoft.Json.Linq;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Ui.CustomBattleMode;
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
			// The first team has the shipped default designer vehicle (a few wood blocks), the second none: once the
			// battle runs, the first team is the only one left.
			GameRun run = new GameRun();
			CustomBattleSettings settings = new CustomBattleSettings(true);
			settings.Teams[0].AddBlueprint(new CustomBattleBlueprint(DesignerJobTests.ShippedVehicle, false));
			string path = Path.Combine(run.Folder, "One sided.customBattle");
			new CustomBattleSettingsFile(new FilesystemFileSource(path)).Save(settings);
			DesignerJobTests.RunScript(run, GameRun.Step("CustomBattle"), Launch(path), GameRun.Step("ListenForWinner"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.GameOutput != null, run.Output);
			JObject result = (JObject)JObject.Parse(run.GameOutput)["Outputs"].Single();
			Assert.Contains("GameOutput_SaltyBets", (string)result["$type"]);
			Assert.Equal(0, (int)result["WinningTeam"]);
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
}
