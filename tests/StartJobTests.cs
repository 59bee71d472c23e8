using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The jobs every screen rests on, driven through the UI as a new user meets them (tests/UiDriver.cs): the boot
	/// menu, profiles, the in-game menu and its way back to the main menu, and screens that run without throwing each
	/// frame.
	/// </summary>
	public class StartJobTests
	{
		const int Frames = 4800;

		static bool ProfileExists(GameRun run, string profile)
		{
			return Directory.GetDirectories(run.Home, profile, SearchOption.AllDirectories)
				.Any(d => Path.GetFileName(Path.GetDirectoryName(d)) == "Player Profiles");
		}

		internal static string Log(GameRun run)
		{
			string logs = Path.Combine(run.Home, "Documents", "Logs");
			return Directory.Exists(logs) ? string.Join("\n", Directory.GetFiles(logs, "log_*.txt").Select(File.ReadAllText)) : "";
		}

		/// <summary>The steps that make the first profile from the dialog a fresh home opens with.</summary>
		static readonly string[] FirstProfile = { Ui.Type("Profile name", "First"), Ui.Click("Create profile"), Ui.NotSee("Profile name") };

		static string[] Steps(params string[] steps)
		{
			return FirstProfile.Concat(steps).Append(GameRun.Step("CloseGame")).ToArray();
		}

		/// <summary>
		/// The boot menu: Play with Russian picked goes through the splash screen (a click skips a phase) to the main menu, in Russian (its
		/// texts read from the install's Russian folder, into which the test puts one); the main menu's launcher button
		/// opens the boot menu again, whose Play closes it. The steps after the launch are a boot script's, without the
		/// setting that skips the boot menu.
		/// </summary>
		[Fact]
		public void BootMenu_PlayWithALanguageGoesThroughTheSplashToTheMainMenu_TheLauncherOpensItInGame()
		{
			GameRun run = PlanetsAndSettingsJobTests.WithDesignerModeIn("Russian", "Konstruktor");
			run.BeforeLaunch = Ui.BeforeLaunch(Ui.Press("BootMenu/ButtonPanel/Language", "Russian"), Ui.Press("BootMenu/ButtonPanel/Play"),
				Ui.Frames(100), Ui.Key("Mouse0"));
			string script = Path.Combine(run.Folder, "script.json");
			File.WriteAllText(script, "{\"Instructions\":[" + string.Join(",", Steps(Ui.See("Konstruktor"), Ui.Click("Return to launcher"),
				Ui.Press("BootMenu(Clone)/ButtonPanel/Play"))) + "]}");
			run.Run(Frames, script);
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// Escape at the main menu leaves it up; with the launcher up, Escape closes the launcher and the main menu is
		/// there. The run goes through the boot menu and splash screen.
		/// </summary>
		[Fact]
		public void MainMenu_EscapeLeavesItUp_WithTheLauncherUpEscapeClosesTheLauncher()
		{
			GameRun run = new GameRun { BeforeLaunch = Ui.BeforeLaunch(Ui.Press("BootMenu/ButtonPanel/Play"), Ui.Frames(100), Ui.Key("Mouse0")) };
			string script = Path.Combine(run.Folder, "script.json");
			File.WriteAllText(script, "{\"Instructions\":[" + string.Join(",", Steps(Ui.Escape(), Ui.Frames(10), Ui.Click("Return to launcher"),
				Ui.Escape(), Ui.Gone("BootMenu(Clone)"), Ui.See("Return to launcher"))) + "]}");
			run.Run(Frames, script);
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// With the splash screen turned off, "Return to launcher" opens the launcher (its copy of the boot menu wakes as at
		/// boot, but stays up) and its Play returns to the main menu, whose designer's game menu opens.
		/// </summary>
		[Fact]
		public void ReturnToLauncher_WithTheSplashOff_LoadsAWorkingMainMenu()
		{
			GameRun run = GameRun.Script(Frames, Steps(Ui.Click("Return to launcher"), Ui.Frames(100), Ui.Press("BootMenu(Clone)/ButtonPanel/Play"),
				Ui.Gone("BootMenu(Clone)"), Ui.Click("Designer Mode"),
				Ui.Event("GameMenuDesired"), Ui.Click("Main menu"), Ui.Click("Proceed to main menu"), Ui.See("Designer Mode")));
			Assert.True(run.ExitCode == 0, run.Output);
			// The only exception is the launcher's news feed decoder's (no network).
			Assert.All(Log(run).Split("EXCEPTION").Skip(1), e => Assert.Contains("at SeltaVel.BootMenu.RssFeedDecoder..ctor", e));
		}

		[Fact]
		public void BootMenu_ExitClosesTheGame()
		{
			GameRun run = new GameRun { BeforeLaunch = Ui.BeforeLaunch(Ui.Press("BootMenu/Panel/Exit")) };
			run.Run(Frames);
			Assert.True(run.ExitCode == 0, run.Output);
			// Before the frame limit (a minute at the boot menu's frame rate).
			Assert.True(run.Took < TimeSpan.FromSeconds(30), run.Took.ToString());
		}

		[Fact]
		public void Profiles_FirstAndSecondAreMadeFromTheDialog_AnEmptyNameIsRefused()
		{
			GameRun run = GameRun.Script(Frames, Steps(Ui.Click("Change profile"), Ui.Click("Create a new profile"),
				Ui.Type("Profile name", ""), Ui.See("Invalid name"), Ui.NotSee("Create profile"),
				Ui.Type("Profile name", "Second"), Ui.Click("Create profile"), Ui.NotSee("Profile name"), Ui.See("Designer Mode")));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.True(ProfileExists(run, "First"), run.Output);
			Assert.True(ProfileExists(run, "Second"), run.Output);
		}

		[Fact]
		public void GameMenu_OpensInTheDesignerAndReturnsToTheMainMenuWithAVehiclePresent()
		{
			GameRun run = new GameRun();
			string blueprint = Path.Combine(run.Folder, "root", "Data", "StreamingAssets", "Blueprints", "Guides", "Examples", "Spawn-O-Fortress.blueprint");
			DesignerJobTests.RunScript(run, Steps(Ui.Click("Designer Mode"),
				GameRun.Step("LoadVehicle", "\"FileToLoad\":" + JsonConvert.ToString(blueprint)), Ui.Frames(100),
				Ui.Escape(), Ui.Click("Main menu"), Ui.Click("Proceed to main menu"), Ui.See("Designer Mode"), Ui.Frames(100)));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", Log(run));
		}

		[Fact]
		public void CustomBattle_StartedFromTheMenu_RunsWithoutThrowing()
		{
			GameRun run = GameRun.Script(Frames, Steps(Ui.Click("Singleplayer"), Ui.Click("Custom battle"), Ui.Click("Start"), Ui.Frames(300)));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", Log(run));
		}
	}
}
