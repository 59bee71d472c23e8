using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The boot-script jobs that need no world (waiting, quitting, profiles, volume, log viewer, multiplayer menus,
	/// integration tests) and the start's exit codes, each run through the game's start.
	/// </summary>
	public class BootJobTests
	{
		// 80 frames a second once the game has set its frame rate: a minute.
		const int Frames = 4800;

		static string ProfileFile(GameRun run, string profile, string file)
		{
			return Directory.GetFiles(run.Home, file, SearchOption.AllDirectories)
				.SingleOrDefault(f => Path.GetFileName(Path.GetDirectoryName(f)) == profile
					&& Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(f))) == "Player Profiles");
		}

		/// <summary>Runs a boot script of the given steps in a run made beforehand (whose home may hold files already).</summary>
		static void RunScript(GameRun run, int frames, params string[] steps)
		{
			string script = Path.Combine(run.Folder, "script.json");
			File.WriteAllText(script, "{\"Settings\":[{\"$type\":\"SeltaVel.Boot.Settings.BootSetting_NoSplashScreen, Game\"}],\"Instructions\":["
				+ string.Join(",", steps) + "]}");
			run.Run(frames, script);
		}

		[Fact]
		public void CloseGame_QuitsBeforeTheFrameLimit()
		{
			GameRun run = GameRun.Script(80 * 600, GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.Took < TimeSpan.FromMinutes(3), run.Took.ToString());
			// The script is used up: kept only as a backup.
			Assert.False(File.Exists(Path.Combine(run.Folder, "script.json")));
			Assert.True(File.Exists(Path.Combine(run.Folder, "script.json_backup")));
		}

		[Fact]
		public void Wait_HoldsTheNextStepForItsTime()
		{
			// Longer than the start takes, so a wait that ended at once would show.
			GameRun run = GameRun.Script(Frames, GameRun.Step("Wait", "\"Time\":8.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.Took > TimeSpan.FromSeconds(8), run.Took.ToString());
		}

		[Fact]
		public void FrameLimitWithStepsLeft_ExitsWithTwo()
		{
			GameRun run = GameRun.Script(40, GameRun.Step("Wait", "\"Time\":600.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 2, run.Output);
		}

		[Fact]
		public void FailingStep_CancelsTheScriptAndExitsWithOne()
		{
			// A log viewer given no file throws: the steps after it never run, so the game runs to its frame limit.
			GameRun run = GameRun.Script(400, GameRun.Step("OpenLog", "\"FileToLoad\":\"\""), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 1, run.Output);
			Assert.Contains("Boot script exception caught- cancelling boot script", run.Output);
		}

		[Fact]
		public void ProfileChange_MakesTheProfileFolder()
		{
			GameRun run = GameRun.Script(Frames, GameRun.Step("ProfileChange", "\"ProfileName\":\"Tester\""), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains(Directory.GetDirectories(run.Home, "Tester", SearchOption.AllDirectories),
				d => Path.GetFileName(Path.GetDirectoryName(d)) == "Player Profiles");
		}

		[Fact]
		public void SetVolume_IsSavedWithTheProfileOnQuit()
		{
			GameRun run = GameRun.Script(Frames, GameRun.Step("ProfileChange", "\"ProfileName\":\"Tester\""),
				GameRun.Step("SetVolume", "\"MusicVolume\":0.25,\"SoundVolume\":0.5"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			string file = ProfileFile(run, "Tester", "profile.audio");
			Assert.True(file != null, run.Output);
			JObject audio = JObject.Parse(File.ReadAllText(file));
			Assert.Equal(0.25f, (float)audio["MusicVolume"]);
			Assert.Equal(0.5f, (float)audio["SoundVolume"]);
		}

		[Fact]
		public void ProfileChange_SavesTheProfileItLeaves()
		{
			// The volume belongs to the first profile; the second starts from the defaults.
			GameRun run = GameRun.Script(Frames, GameRun.Step("ProfileChange", "\"ProfileName\":\"First\""),
				GameRun.Step("SetVolume", "\"MusicVolume\":0.125,\"SoundVolume\":0.75"),
				GameRun.Step("ProfileChange", "\"ProfileName\":\"Second\""), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			string first = ProfileFile(run, "First", "profile.audio");
			Assert.True(first != null, run.Output);
			Assert.Equal(0.125f, (float)JObject.Parse(File.ReadAllText(first))["MusicVolume"]);
			string second = ProfileFile(run, "Second", "profile.audio");
			Assert.True(second != null, run.Output);
			Assert.Equal(0.5f, (float)JObject.Parse(File.ReadAllText(second))["MusicVolume"]);
		}

		[Fact]
		public void ProfileChange_ReadsTheProfileItGoesTo()
		{
			// A profile saved by an earlier game: read on the change, written again on quit with what was read.
			GameRun run = new GameRun();
			string file = Path.Combine(run.Home, "Documents", "Player Profiles", "Tester", "profile.audio");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			string saved = "{\"SoundVolume\":0.75,\"MusicVolume\":0.125,\"SongHashTags\":\"\"}";
			File.WriteAllText(file, saved);
			RunScript(run, Frames, GameRun.Step("ProfileChange", "\"ProfileName\":\"Tester\""), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			string written = File.ReadAllText(file);
			Assert.NotEqual(saved, written);
			Assert.Equal(0.125f, (float)JObject.Parse(written)["MusicVolume"]);
			Assert.Equal(0.75f, (float)JObject.Parse(written)["SoundVolume"]);
		}

		[Fact]
		public void OpenLog_ShowsTheFileAndGoesOn()
		{
			GameRun run = new GameRun();
			string log = Path.Combine(run.Folder, "some log.txt");
			File.WriteAllText(log, "first line\nsecond line\n");
			RunScript(run, Frames, GameRun.Step("OpenLog", "\"FileToLoad\":" + JValue.CreateString(log).ToString(Newtonsoft.Json.Formatting.None)), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("Boot script exception", run.Output);
		}

		[Fact]
		public void TextFileAsTheOnlyArgument_OpensTheLogViewer()
		{
			// `Game x.txt` alone: no frame limit, so the game is stopped once it has run a while.
			string folder = Directory.CreateTempSubdirectory("gamerun").FullName;
			string log = Path.Combine(folder, "old.txt");
			File.WriteAllText(log, "a line\n");
			ProcessStartInfo start = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = folder
			};
			start.ArgumentList.Add(Path.Combine(GameRun.GameFolder, "Game.dll"));
			start.ArgumentList.Add(log);
			start.Environment["HOME"] = Path.Combine(folder, "home");
			// The game opens at the boot menu; the script runs once Play has launched it.
			GameRun.PlayBeforeLaunch(start, Ui.BeforeLaunch(Ui.Press("BootMenu/ButtonPanel/Play")));
			Directory.CreateDirectory(start.Environment["HOME"]);
			string output;
			using (Process game = Process.Start(start))
			{
				var outText = game.StandardOutput.ReadToEndAsync();
				var errText = game.StandardError.ReadToEndAsync();
				Thread.Sleep(TimeSpan.FromSeconds(20));
				if (!game.HasExited)
				{
					game.Kill(true);
				}
				game.WaitForExit();
				output = outText.Result + errText.Result;
			}
			Assert.Contains("Command line args are: ", output);
			Assert.Contains(log, output);
			Assert.DoesNotContain("Boot script exception", output);
		}

		[Fact]
		public void HostServer_HostsAndTheScriptGoesOn()
		{
			GameRun run = GameRun.Script(Frames, GameRun.Step("HostServer", "\"ServerName\":\"Test\",\"ServerPassword\":\"pw\",\"PlayerLimit\":2"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void JoinServer_KeepsLookingForItsServer()
		{
			// No host of that name is ever listed: the join step waits until the frame limit.
			GameRun run = GameRun.Script(400, GameRun.Step("JoinServer", "\"ServerName\":\"Nobody\",\"ServerPassword\":\"pw\""), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 2, run.Output);
		}

		[Fact]
		public void IntegrationTest_WritesItsResult()
		{
			GameRun run = GameRun.Script(Frames, GameRun.Step("IntegrationTest", "\"TestType\":\"SeltaVel.Boot.Instructions.BootInstruction_Wait, Game\""),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(run.GameOutput != null, run.Output);
			JObject result = (JObject)JObject.Parse(run.GameOutput)["Outputs"].Single();
			Assert.Contains("GameOutput_IntegrationTest", (string)result["$type"]);
			Assert.StartsWith("SeltaVel.Boot.Instructions.BootInstruction_Wait, Game", (string)result["TestType"]);
			Assert.True((bool)result["Passed"]);
		}

		[Fact]
		public void IntegrationTest_ThatThrows_IsReportedFailed()
		{
			// A log viewer made without a file throws when run.
			GameRun run = GameRun.Script(Frames, GameRun.Step("IntegrationTest", "\"TestType\":\"SeltaVel.Boot.Instructions.BootInstruction_OpenLog, Game\""),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.False((bool)JObject.Parse(run.GameOutput)["Outputs"].Single()["Passed"]);
		}
	}
}
