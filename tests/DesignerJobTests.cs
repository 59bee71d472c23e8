using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Assets.Scripts.Persistence;
using Newtonsoft.Json;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.FilesAndFolders;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using Xunit;
using Get = SeltaVel.Core.Constants.Get;

namespace Tests
{
	/// <summary>
	/// The designer jobs: open the designer, load a blueprint for the player's team (and focus the camera on it), and
	/// the start's one-argument form "Game x.blueprint" (designer, then load).
	/// </summary>
	public class DesignerJobTests
	{
		const int Frames = 4800;

		// DesignerLoadRequest sets up the designer's resource zone as it opens the designer.
		const string DesignerOpened = "Created a new temporary RZ";

		const string Cancelled = "Boot script exception caught- cancelling boot script";

		/// <summary>
		/// A one-block vehicle made with the game's own classes: a blueprint of one block on a vehicle, saved with the
		/// game's blueprint saving beside the run; with parts, also a mod in the game's mod folder (under the run's
		/// home) holding the vehicle's and the block's item definitions, written with the framework's file saving.
		/// Gives the blueprint's path.
		/// </summary>
		internal static string MakeVehicle(GameRun run, bool withParts)
		{
			FtdModAdder.Kick();
			Configured.i = new AssetHolder();
			ModificationComponentContainerItem items = Configured.i.Get<ModificationComponentContainerItem>();
			ItemDefinition vehicle = (ItemDefinition)items.AddNew();
			vehicle.ComponentId.Name = "Vehicle";
			vehicle.ItemType = enumItemType.constructable;
			vehicle.Code.ClassName = "Vehicle";
			ItemDefinition block = (ItemDefinition)items.AddNew();
			block.ComponentId.Name = "Test block";
			if (withParts)
			{
				string mod = Path.Combine(run.Home, "Documents", "Mods", "Test parts");
				new FilesystemFileSource(Path.Combine(mod, "Test parts.header")).SaveData(new ModHeader());
				new FilesystemFileSource(Path.Combine(mod, "Items", "Vehicle.item")).SaveData(vehicle);
				new FilesystemFileSource(Path.Combine(mod, "Items", "Test block.item")).SaveData(block);
			}

			Get.Game.SetVersion(FtdVersion.Major, FtdVersion.Minor, FtdVersion.Subordinate, 2, 4, 0);
			Blueprint blueprint = new Blueprint(new CreatorDetails())
			{
				ItemNumber = vehicle.ComponentId.RuntimeId,
				BlockIds = new[] { block.ComponentId.RuntimeId },
				BLP = new[] { Vector3.zero },
				BCI = new[] { 0 },
				COL = new Color[0],
				AliveCount = 1,
				GameVersion = Get.Game.VersionStringWithBuild
			};
			blueprint.SetBLR(new[] { Quaternion.identity });
			BlueprintFile file = new BlueprintFolder(new FilesystemFolderSource(run.Folder, false)).CreateFile("Test vehicle");
			Assert.True(file.Save(blueprint));
			return file.TempGetFilePath();
		}

		/// <summary>Runs a boot script of the steps in a run already made (so that files can be put in it first).</summary>
		internal static void RunScript(GameRun run, params string[] steps)
		{
			string script = Path.Combine(run.Folder, "script.json");
			File.WriteAllText(script, "{\"Settings\":[{\"$type\":\"SeltaVel.Boot.Settings.BootSetting_NoSplashScreen, Game\"}],\"Instructions\":["
				+ string.Join(",", steps) + "]}");
			run.Run(Frames, script);
		}

		static string Load(string job, string blueprint)
		{
			return GameRun.Step(job, "\"FileToLoad\":" + JsonConvert.ToString(blueprint));
		}

		static string Log(GameRun run)
		{
			string logs = Path.Combine(run.Home, "Documents", "Logs");
			return Directory.Exists(logs) ? string.Join("\n", Array.ConvertAll(Directory.GetFiles(logs, "log_*.txt"), File.ReadAllText)) : "";
		}

		[Fact]
		public void GoToDesigner_OpensTheDesigner()
		{
			GameRun run = GameRun.Script(Frames, GameRun.Step("GoToDesigner"), GameRun.Step("Wait", "\"Time\":1.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Contains(DesignerOpened, Log(run));
		}

		[Fact]
		public void LoadVehicle_SpawnsTheBlueprintInTheDesigner()
		{
			GameRun run = new GameRun();
			string blueprint = MakeVehicle(run, true);
			RunScript(run, GameRun.Step("GoToDesigner"), Load("LoadVehicle", blueprint), GameRun.Step("Wait", "\"Time\":1.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void LoadVehicleAndFocus_SpawnsAndFocusesThePlayersCamera()
		{
			GameRun run = new GameRun();
			string blueprint = MakeVehicle(run, true);
			RunScript(run, GameRun.Step("GoToDesigner"), Load("LoadVehicleAndFocus", blueprint), GameRun.Step("Wait", "\"Time\":1.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void LoadVehicle_OfABlueprintWhosePartsNoModHolds_CancelsTheScript()
		{
			GameRun run = new GameRun();
			string blueprint = MakeVehicle(run, false);
			RunScript(run, GameRun.Step("GoToDesigner"), Load("LoadVehicle", blueprint), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 1, run.Output);
			Assert.Contains(Cancelled, run.Output);
		}

		/// <summary>
		/// "Game x.blueprint" as the only argument (the start's own options would make it more than one), so the game
		/// runs until stopped: it is stopped once the designer has opened and had a few seconds for the load.
		/// </summary>
		[Fact]
		public void OneBlueprintArgument_OpensTheDesignerAndLoadsIt()
		{
			GameRun run = new GameRun();
			string blueprint = MakeVehicle(run, true);
			ProcessStartInfo start = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = run.Folder
			};
			start.ArgumentList.Add(Path.Combine(GameRun.GameFolder, "Game.dll"));
			start.ArgumentList.Add(blueprint);
			start.Environment["HOME"] = run.Home;
			string output;
			using (Process game = Process.Start(start))
			{
				var error = game.StandardError.ReadToEndAsync();
				var standard = game.StandardOutput.ReadToEndAsync();
				Stopwatch clock = Stopwatch.StartNew();
				while (!Log(run).Contains(DesignerOpened) && !game.HasExited && clock.Elapsed < TimeSpan.FromMinutes(2))
				{
					Thread.Sleep(500);
				}
				Thread.Sleep(3000);
				if (!game.HasExited)
				{
					game.Kill(true);
				}
				game.WaitForExit();
				output = standard.Result + error.Result;
			}
			string log = Log(run);
			Assert.True(log.Contains(DesignerOpened), output);
			Assert.DoesNotContain(Cancelled, log);
		}
	}
}
