using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// Every run writes GameOutput.json beside the one game executable: runs go one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Runs the game from its start as its own process (the start reads the process's command line), with a boot
	/// script, a private home (the game's documents folder) and a private engine root, and keeps what it left.
	/// </summary>
	internal sealed class GameRun
	{
		public static readonly string GameFolder = AppContext.BaseDirectory;

		public string Folder { get; } = Directory.CreateTempSubdirectory("gamerun").FullName;
		public int ExitCode { get; private set; }
		public string Output { get; private set; }
		public TimeSpan Took { get; private set; }

		public string Home => Path.Combine(Folder, "home");

		/// <summary>Steps to play before the game is launched (Ui.BeforeLaunch), at the boot menu and splash screen.</summary>
		public string BeforeLaunch { get; set; }

		/// <summary>GameOutput.json, which the game writes beside its executable; null when it wrote none.</summary>
		public string GameOutput { get; private set; }

		/// <summary>Writes a boot script of the given setting and instruction objects (JSON, with their $type) and runs it.</summary>
		public static GameRun Script(int frames, params string[] instructions)
		{
			GameRun run = new GameRun();
			string script = Path.Combine(run.Folder, "script.json");
			File.WriteAllText(script, "{\"Settings\":[{\"$type\":\"SeltaVel.Boot.Settings.BootSetting_NoSplashScreen, Game\"}],\"Instructions\":["
				+ string.Join(",", instructions) + "]}");
			run.Run(frames, script);
			return run;
		}

		public static string Step(string name, string fields = "")
		{
			return "{\"$type\":\"SeltaVel.Boot.Instructions.BootInstruction_" + name + ", Game\"" + (fields.Length > 0 ? "," + fields : "") + "}";
		}

		public void Run(int frames, params string[] args)
		{
			string outputFile = Path.Combine(GameFolder, "GameOutput.json");
			File.Delete(outputFile);
			Directory.CreateDirectory(Home);
			// The run's engine root holds the game's shipped data, as an install does.
			CopyFolder(Path.Combine(GameFolder, "data-root", "Data"), Path.Combine(Folder, "root", "Data"));
			ProcessStartInfo start = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = Folder
			};
			// The test assembly's dependency list (which holds the game's) lets the game's script reading find the
			// boot instructions that the tests declare (tests/UiDriver.cs) beside Game.dll.
			start.ArgumentList.Add("exec");
			start.ArgumentList.Add("--depsfile");
			start.ArgumentList.Add(Path.Combine(GameFolder, "Tests.deps.json"));
			start.ArgumentList.Add(Path.Combine(GameFolder, "Game.dll"));
			foreach (string arg in args)
			{
				start.ArgumentList.Add(arg);
			}
			start.ArgumentList.Add("--root");
			start.ArgumentList.Add(Path.Combine(Folder, "root"));
			// No run reaches for the game's own servers: the master server is looked up on this machine.
			start.ArgumentList.Add("--master-server");
			start.ArgumentList.Add("localhost");
			start.ArgumentList.Add("--frames");
			start.ArgumentList.Add(frames.ToString());
			start.Environment["HOME"] = Home;
			PlayBeforeLaunch(start, BeforeLaunch);
			Stopwatch clock = Stopwatch.StartNew();
			using (Process game = Process.Start(start))
			{
				var error = game.StandardError.ReadToEndAsync();
				Output = game.StandardOutput.ReadToEnd() + error.Result;
				game.WaitForExit();
				ExitCode = game.ExitCode;
			}
			Took = clock.Elapsed;
			GameOutput = File.Exists(outputFile) ? File.ReadAllText(outputFile) : null;
		}

		/// <summary>Has the UI driver play the steps before the game is launched (its startup hook, tests/UiDriver.cs).</summary>
		public static void PlayBeforeLaunch(ProcessStartInfo start, string steps)
		{
			if (steps != null)
			{
				start.Environment["DOTNET_STARTUP_HOOKS"] = Path.Combine(GameFolder, "Tests.dll");
				start.Environment["UI_BEFORE_LAUNCH"] = steps;
			}
		}

		static void CopyFolder(string from, string to)
		{
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
			}
		}
	}
}
