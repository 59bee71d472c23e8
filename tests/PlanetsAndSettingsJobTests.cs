using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using Newtonsoft.Json.Linq;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.FromTheDepths.Planets.Map.Editors;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The planets and settings jobs from the main menu: the planet editor's saving and loading, the built-in planets'
	/// pictures, the language flags and the options, each run through the game's start; and the workshop lists the
	/// jobs' Steam-less start leaves empty.
	/// </summary>
	public class PlanetsAndSettingsJobTests
	{
		const int Frames = 4800;

		static string Planets(GameRun run)
		{
			return string.Join(", ", Directory.GetFiles(run.Home, "*.planet", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f));
		}

		[Fact]
		public void PlanetEditor_SavesUnderAName_LoadsIt_AndSavesOverTheSameFile()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"),
				// The editor gives the built-in planet's copy a new identifier and says so.
				Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				Ui.GuiClick("Save"),
				// An empty name is refused: the button says so, and pressing it saves nothing and keeps the saver open.
				Ui.Type("Name your planet", ""), Ui.Click("Invalid file name"), Ui.See("Name your planet"),
				Ui.Type("Name your planet", "Test planet"), Ui.Click("as Test planet"), Ui.See("Save completed"), Ui.Click("Ok"),
				Ui.GuiClick("Load"), Ui.Step("PickInTree", "Label", "Test planet"),
				Ui.Click("Load Test planet"), Ui.See("Planet Loaded"), Ui.Click("Ok"),
				Ui.GuiClick("Save"),
				Ui.Type("Name your planet", "Test planet"), Ui.Click("Save over Test planet"), Ui.See("Save completed"), Ui.Click("Ok"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.Equal("Test planet.planet", Planets(run));
			Assert.Single(Directory.GetFiles(run.Home, "Test planet.world", SearchOption.AllDirectories));
		}

		/// <summary>
		/// The editor's own controls: the planet named by typing into its Name box, a faction added and named, abbreviated
		/// and described in its boxes, saved under another file name (the loader shows the typed name), deleted, and
		/// loaded back with the planet.
		/// </summary>
		[Fact]
		public void PlanetEditor_NamesThePlanetByTyping_AddsAFaction_SavesAndLoadsItBack()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"), Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				Ui.GuiType("Neter (edited instance)", "Coral Reach"),
				Ui.GuiClick("Factions"), Ui.GuiClick("Add a new faction"), Ui.GuiType("Unnamed faction", "Raiders"),
				Ui.GuiType("Unnamed", "RDR"), Ui.GuiType("Unwritten description", "Pirates of the reach"),
				Ui.GuiClick("Settings"), Ui.GuiClick("Save"),
				Ui.Type("Name your planet", "Reach"), Ui.Click("Save Coral Reach as Reach"), Ui.See("Save completed"), Ui.Click("Ok"),
				Ui.GuiClick("Factions"), Ui.GuiClick("Delete faction"), Ui.Click("Yes"), Ui.Step("ExpectFactions", "Label", "Player, Enemy"),
				// A planet of the identifier and version in use is not loaded again: the one in use gets a new identifier.
				Ui.GuiClick("Settings"), Ui.GuiClick("Edit"), Ui.GuiClick("Generate a new GUID"), Ui.Click("Yes"), Ui.GuiClick("Load"), Ui.Step("PickInTree", "Label", "Reach"), Ui.See("Coral Reach"),
				Ui.Click("Load Reach"), Ui.See("Planet Loaded"), Ui.Click("Ok"),
				Ui.Step("ExpectPlanet", "Label", "Coral Reach"), Ui.Step("ExpectFactions", "Label", "Player, Enemy, Raiders"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			string folder = Path.GetDirectoryName(Directory.GetFiles(run.Home, "Reach.planet", SearchOption.AllDirectories).Single());
			Assert.Equal("Coral Reach", (string)JObject.Parse(File.ReadAllText(Path.Combine(folder, "Reach.planet")))["Name"]["ScrapableEnglish"]);
			JToken raiders = JObject.Parse(File.ReadAllText(Path.Combine(folder, "Reach.faction")))["Factions"].Single(f => (string)f["Name"] == "Raiders");
			Assert.Equal("RDR", (string)raiders["AbreviatedName"]);
			Assert.Equal("Pirates of the reach", (string)raiders["Description"]["ScrapableEnglish"]);
		}

		/// <summary>An area's weather subscription (a broken link on the shipped planet) chosen from the weather list, saved
		/// and read back after a load, where the list shows it chosen.</summary>
		[Fact]
		public void PlanetEditor_ChoosesAnAreasWeatherFromItsList_SavesAndLoadsItBack()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"), Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				Ui.GuiClick("Areas"), Ui.GuiClick("Unnamed area"), Ui.GuiClick("Broken link"), Ui.GuiClick("Perfect"),
				Ui.GuiClick("Settings"), Ui.GuiClick("Save"),
				Ui.Type("Name your planet", "Weathered"), Ui.Click("as Weathered"), Ui.See("Save completed"), Ui.Click("Ok"),
				Ui.GuiClick("Edit"), Ui.GuiClick("Generate a new GUID"), Ui.Click("Yes"), Ui.GuiClick("Load"), Ui.Step("PickInTree", "Label", "Weathered"),
				Ui.Click("Load Weathered"), Ui.See("Planet Loaded"), Ui.Click("Ok"),
				// The loaded area lists its subscription by the weather's name, and the weather list shows it chosen.
				Ui.GuiClick("Areas"), Ui.GuiClick("Unnamed area"), Ui.GuiClick("Perfect 100%"), Ui.Step("SeeChosen", "Label", "Perfect"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			JObject world = JObject.Parse(File.ReadAllText(Directory.GetFiles(run.Home, "Weathered.world", SearchOption.AllDirectories).Single()));
			Assert.Equal((int)world["Weather"]["Weathers"].Single(w => (string)w["Name"] == "Perfect")["Id"]["Id"], (int)world["Areas"]["Areas"][0]["Weathers"][0]["SettingId"]["Id"]);
		}

		/// <summary>A spawn point named with a brace in the instance editor's faction setup: the spawn point list shows the
		/// name as typed.</summary>
		[Fact]
		public void PlanetEditor_ListsASpawnPointNamedWithABrace()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"), Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				Ui.GuiClick("Instance"), Ui.GuiClick("Faction"), Ui.GuiClick("Enemy"), Ui.GuiClick("Add a new spawn point"),
				Ui.GuiType("New Spawn Point", "Dock {north"), Ui.GuiClick("Dock {north"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>The instance editor's Fleet tab with the fleets' designs given a maximum altitude of 500 m, as an
		/// aircraft's: their forces are drawn with the elevated marker. A reference frame set there with a click on the
		/// map, then removed, stays removed through the next click on the map.</summary>
		[Fact]
		public void PlanetEditor_FleetTabMarksAFlyingDesignsForcesElevated_AndRemovesTheReferenceFrame()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"), Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				Ui.GuiClick("Instance"), Ui.GuiClick("Fleet"), Ui.Step("FlyingForcesMarked"),
				Ui.Mouse(960, 540), Ui.GuiClick("Set Reference Frame"), Ui.Key("Mouse0"), Ui.Step("HasReferenceFrame", "Label", "True"),
				Ui.GuiClick("Remove Reference Frame"), Ui.Step("HasReferenceFrame", "Label", "False"), Ui.Key("Mouse0"), Ui.Frames(5),
				Ui.Step("HasReferenceFrame", "Label", "False", "MaxFrames", 1),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>A new order of a fleet in the instance editor's Fleet tab, given by a right click on the map north of the
		/// fleet while the main frame sits east of the universe's origin: the order faces north, away from the fleet.</summary>
		[Fact]
		public void PlanetEditor_OrderGivenWithTheMainFrameMovedFacesAwayFromTheFleet()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"), Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				Ui.GuiClick("Instance"), Ui.GuiClick("Fleet"), Ui.GuiClick("Enemy"), Ui.GuiClick("Enemy fleet"), Ui.GuiClick("Add a new order"),
				Ui.Step("MouseNorthOfTheFleet"), Ui.Key("Mouse1"), Ui.Step("MouseNorthOfTheFleet", "Check", true),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>The shipped campaign instance given a description paragraph and duplicated in the instance editor's Select
		/// tab, the copy's paragraph given another header there, its first full condition another one-liner in the Victory
		/// tab and its first resource zone another name in the Resource tab: the original keeps its header, one-liner and
		/// zone name.</summary>
		[Fact]
		public void PlanetEditor_EditsADuplicatedInstance_LeavingTheOriginalAsItWas()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"), Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				// The empty summary is the first empty box, the new paragraph's header the next.
				Ui.GuiClick("Instance"), Ui.GuiClick("Select"), Ui.GuiClick("Add an extra description paragraph"),
				Ui.GuiType("", "A short campaign"), Ui.GuiType("", "Orders"),
				Ui.GuiClick("Duplicate the selected"), Ui.GuiType("Orders", "Copied orders"),
				Ui.GuiClick("Victory"), Ui.GuiClick("Sink the enemy fleet"), Ui.GuiType("Sink the enemy fleet", "Sink the copied fleet"),
				Ui.GuiClick("Resource"), Ui.GuiClick("Home waters"), Ui.GuiType("Home waters", "Copied waters"),
				Ui.Step("ExpectInstanceTexts", "Label", "Sink the enemy fleet / Orders / Home waters, Sink the copied fleet / Copied orders / Copied waters"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>A planet whose world file cannot be read, loaded from the main menu's planet browser: the load says it
		/// failed.</summary>
		[Fact]
		public void PlanetBrowser_LoadingAnUnreadablePlanetSaysItFailed()
		{
			GameRun run = new GameRun();
			string folder = Path.Combine(run.Folder, "root", "Data", "StreamingAssets", "Worlds");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "Broken.planet"), "{\"PlanetIdentifier\":\"" + Guid.NewGuid() + "\",\"VersionIdentifier\":\""
				+ Guid.NewGuid() + "\",\"FileModelVersion\":{\"Version\":1},\"Name\":{\"ScrapableEnglish\":\"Broken\",\"WorthScraping\":true}}");
			File.WriteAllText(Path.Combine(folder, "Broken.world"), "not a world");
			DesignerJobTests.RunScript(run,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "Browse the other planets"), Ui.Step("PickInTree", "Label", "Broken"),
				Ui.Click("Load Broken"), Ui.See("Planet load failed"), Ui.Click("Ok"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>A target added to a new unlock in the planet editor's Unlocks tab, its block not yet chosen: the tab
		/// goes on applying the unlocks (every 101 frames) with no exception.</summary>
		[Fact]
		public void PlanetEditor_UnlockTargetWithNoBlockChosen_AppliesTheUnlocksWithNoException()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Content"), Ui.Step("UiClickTip", "Label", "create planets"), Ui.See("Unique Identifier Changed"), Ui.Click("Ok"),
				Ui.GuiClick("Unlocks"), Ui.GuiClick("Add a new unlock"), Ui.GuiClick("Add another target"), Ui.Frames(250),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", StartJobTests.Log(run));
		}

		[Fact]
		public void BuiltInPlanets_LoadFromTheirPictures()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Step("ExpectPlanet", "Label", "Neter"), Ui.Click("Content"),
				Ui.Step("UiClickTip", "Label", "Glao is a tiny planet"), Ui.Step("ExpectPlanet", "Label", "Glao"), Ui.NotSee("Generated a map"),
				Ui.Step("UiClickTip", "Label", "Ashes of the Empire is the prequel"), Ui.Step("ExpectPlanet", "Label", "Ashes of the Empire"),
				Ui.Step("UiClickTip", "Label", "Neter contains most"), Ui.Step("ExpectPlanet", "Label", "Neter"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>A run whose install translates the main menu's "Designer Mode" in the language's folder (its full name).</summary>
		internal static GameRun WithDesignerModeIn(string language, string text)
		{
			GameRun run = new GameRun();
			string folder = Path.Combine(run.Folder, "root", "Data", "StreamingAssets", "Localisations", language);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "Menu_MainMenu_Basics.json"), "{\"Button_Create\":\"" + text + "\"}");
			return run;
		}

		/// <summary>
		/// The flags show while the profile allows changes to the game's own content (an option); a flag reads the
		/// language's texts from the install's translations folder, into which the test puts one file.
		/// </summary>
		[Fact]
		public void LanguageFlag_ReadsTheShippedTranslationsFolder()
		{
			GameRun run = WithDesignerModeIn("German", "Konstruktionsmodus");
			DesignerJobTests.RunScript(run,
				Ui.Click("Settings"), Ui.Click("Options"), Ui.Click("Misc"), Ui.Step("UiClickTip", "Label", "Allow the game's own designs"),
				Ui.Click("Create & Learn"), Ui.See("Designer Mode"), Ui.Step("UiClickTip", "Label", "German"),
				Ui.See("Konstruktionsmodus"), Ui.NotSee("Designer Mode"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void Options_OpensWithEveryScreen()
		{
			GameRun run = GameRun.Script(Frames,
				Ui.Click("Settings"), Ui.Click("Options"),
				Ui.Click("Vehicle Key mapping"), Ui.Click("Key mapping"), Ui.Click("Build"), Ui.Click("Game rules"), Ui.See("Reset all"),
				Ui.Click("Misc"), Ui.See("Allow built in modification"),
				GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>The start's check finds the player not taking part in analytics: the settings tab offers opting in.</summary>
		[Fact]
		public void SettingsTab_OffersOptingIntoAnalytics()
		{
			GameRun run = GameRun.Script(Frames, Ui.Click("Settings"), Ui.See("Opt into using Unity analytics"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>With Steam not running no subscription list ever arrives: the lists open empty with their buttons.</summary>
		[Fact]
		public void WorkshopLists_WithoutSteam_OpenEmptyWithRefresh()
		{
			foreach (SelectionSubject subject in new SelectionSubject[] { new SelectionSubjectMod(), new SelectionSubjectPlanet(), new SelectionSubjectModEdit(), new SelectionSubjectPlanetEdit() })
			{
				Assert.Empty(subject.Retreiver.Subscriptions);
				SelectionUi ui = new SelectionUi(subject);
				ui.ActivateGui();
				ConsoleUiScreen tab = ui.Windows[0].Screen;
				string[] shown = tab.Segments.SelectMany(s => s.Interpretters).Select(i => i.ToString()).ToArray();
				Assert.Contains(shown, s => s.StartsWith("Waiting for Steam", StringComparison.Ordinal));
				Assert.Contains("Refresh", shown);
				SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.SubjectiveButton<SelectionSubject> refresh = tab.Segments.SelectMany(s => s.Interpretters)
					.OfType<SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.SubjectiveButton<SelectionSubject>>().First(b => b.ToString() == "Refresh");
				refresh.Activate();
				Assert.Empty(subject.Retreiver.Subscriptions);
				ui.DeactivateGui();
			}
		}
	}

	/// <summary>Presses the shown button whose tip holds the label (the main menu's pictures and flags have no text).</summary>
	public class UiClickTip : UiStep
	{
		protected override bool Try()
		{
			foreach (IInterpretter shown in UiWalker.Shown())
			{
				MethodInfo activate = shown.GetType().GetMethod("Activate", Type.EmptyTypes);
				string tip = (shown as InterpretterAbstract)?.GetToolTip?.GetText() ?? "";
				if (activate != null && tip.IndexOf(Label, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					AdvLogger.LogInfo("UI driver: pressing the button of the tip " + tip, LogOptions.ConsoleText);
					activate.Invoke(shown, null);
					return true;
				}
			}
			return false;
		}

		protected override string Describe()
		{
			return "no button with the tip \"" + Label + "\" to press";
		}
	}

	/// <summary>Picks the file of the label (its entry reads the file's name) in a shown file tree, opening its folders in
	/// turn as a user does.</summary>
	public class PickInTree : UiStep
	{
		protected override bool Try()
		{
			foreach (ScreenSegmentTreeViewPopUp segment in Trees())
			{
				object tree = segment.Tree;
				if (Pick(tree))
				{
					return true;
				}
				foreach (object folder in ((IEnumerable)tree.GetType().GetField("Folders").GetValue(tree)).Cast<object>().ToArray())
				{
					tree.GetType().GetMethod("GoTo").Invoke(tree, new[] { folder });
					if (Pick(tree))
					{
						return true;
					}
					tree.GetType().GetMethod("GoToRoot").Invoke(tree, null);
				}
			}
			return false;
		}

		bool Pick(object tree)
		{
			foreach (BaseFile file in ((IEnumerable)tree.GetType().GetField("Files").GetValue(tree)).Cast<BaseFile>().ToArray())
			{
				if (Path.GetFileNameWithoutExtension(file.FileName) == Label)
				{
					tree.GetType().GetMethod("Select").Invoke(tree, new object[] { file });
					return true;
				}
			}
			return false;
		}

		static ScreenSegmentTreeViewPopUp[] Trees()
		{
			return GuiDisplayer.GetSingleton().ActiveGuis.Select(g => g.GetType().GetField("Windows")?.GetValue(g)).OfType<System.Collections.Generic.List<ConsoleWindow>>()
				.SelectMany(w => w).Where(w => !w.Closed && w.Screen != null).SelectMany(w => w.Screen.Segments).OfType<ScreenSegmentTreeViewPopUp>().ToArray();
		}

		protected override string Describe()
		{
			return "no entry \"" + Label + "\" to pick";
		}
	}

	/// <summary>Waits until an immediate-GUI toggle of the label (a drop-down's item) is drawn on, as the chosen one.</summary>
	public class SeeChosen : UiStep
	{
		protected override bool Try()
		{
			return UnityEngine.GUI.DrawnOn.Any(t => UiWalker.Matches(t, Label, false));
		}

		protected override string Describe()
		{
			return "no GUI control \"" + Label + "\" drawn as chosen (chosen: " + string.Join(" | ", UnityEngine.GUI.DrawnOn) + ")";
		}
	}

	/// <summary>Gives the designs of the planet's fleets a maximum altitude of 500 m and waits until the instance editor's
	/// fleet tab draws force markers, every one elevated.</summary>
	public class FlyingForcesMarked : UiStep
	{
		protected override bool Try()
		{
			foreach (WorldStateForce force in FactionSpecifications.i.Factions.SelectMany(f => f.InstanceFleets.Fleets).SelectMany(f => f.Forces))
			{
				WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(force.DesignId);
				if (design != null)
				{
					design.ZENLELIX.MaxAltitude = 500f;
				}
			}
			string[] markers = Markers();
			return markers.Length > 0 && markers.All(m => m == "Force Elevated" || m == "Force FlagshipAndElevated");
		}

		static string[] Markers()
		{
			object editor = typeof(WorldMap).GetField("_mapEditor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WorldMap.Instance);
			SymbolDrawer symbols = (SymbolDrawer)typeof(MapInstanceEditor_FactionFleets).GetField("_symbol", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(((MapEditor)editor)._instanceEditor._factionFleets);
			return symbols.Symbols.Select(r => r.Kind).Where(k => k.StartsWith("Force ")).ToArray();
		}

		protected override string Describe()
		{
			return "force markers drawn " + string.Join(", ", Markers()) + ", not all elevated,";
		}
	}

	/// <summary>Waits until the planet's instance has a reference frame ("True") or has none ("False").</summary>
	public class HasReferenceFrame : UiStep
	{
		protected override bool Try()
		{
			return Shown() == Label;
		}

		static string Shown()
		{
			return InstanceSpecification.i.Header.CommonSettings.HasReferenceFrame.ToString();
		}

		protected override string Describe()
		{
			return "the instance's having a reference frame is " + Shown() + ", not " + Label + ",";
		}
	}

	/// <summary>
	/// Moves the main frame 3000 m east of the universe's origin and puts the mouse on the map 500 m north of the instance
	/// editor's selected fleet; or (Check) waits until the fleet's selected order faces north.
	/// </summary>
	public class MouseNorthOfTheFleet : UiStep
	{
		public bool Check { get; set; }

		protected override bool Try()
		{
			WorldStateFleetOrder order = (WorldStateFleetOrder)Field("_selectedOrder");
			if (Check)
			{
				return Mathf.Abs(Mathf.DeltaAngle(order.OrderRotation.eulerAngles.y, 0f)) < 1f;
			}
			PlanetList.MainFrame.MoveFrame(new UniversalTransform(new Vector3d(3000, 0, 0), Quaternion.identity));
			Vector3 north = PlanetList.MainFrame.UniversalPositionToFramePosition(((WorldStateFleet)Field("__selectedFleet")).Position) + new Vector3(0, 0, 500);
			Vector3 screen = CameraManager.GetSingleton().foregroundCamera.WorldToScreenPoint(MapToWorld.GameToGameOnMap(north));
			Input.SetMousePosition(new Vector3(screen.x, screen.y, 0));
			return true;
		}

		static object Field(string name)
		{
			object editor = typeof(WorldMap).GetField("_mapEditor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WorldMap.Instance);
			return typeof(MapInstanceEditor_FactionFleets).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(((MapEditor)editor)._instanceEditor._factionFleets);
		}

		protected override string Describe()
		{
			return "the order faces " + ((WorldStateFleetOrder)Field("_selectedOrder")).OrderRotation.eulerAngles.y + " degrees, not north,";
		}
	}

	/// <summary>Waits until the planet's instances of the selected one's type show these texts, in order (", " between
	/// instances): each one's first full condition's one-liner, first description paragraph's header and first resource
	/// zone's name (" / " between).</summary>
	public class ExpectInstanceTexts : UiStep
	{
		protected override bool Try()
		{
			return Shown() == Label;
		}

		static string Shown()
		{
			return string.Join(", ", Planet.i.GetInstancesByType(InstanceSpecification.i.Header.Type).Instances.Select(i =>
				i.VictoryConditions.FullConditions.FirstOrDefault()?.Header.OneLiner + " / " + i.Header.DescriptionParagraphs.FirstOrDefault()?.Header
				+ " / " + i.ResourceZones.Zones.FirstOrDefault()?.Name));
		}

		protected override string Describe()
		{
			return "the instances' texts are " + Shown() + ", not " + Label + ",";
		}
	}

	/// <summary>Waits until the planet's factions are those named, in order (", " between).</summary>
	public class ExpectFactions : UiStep
	{
		protected override bool Try()
		{
			return FactionSpecifications.i != null && Shown() == Label;
		}

		static string Shown()
		{
			return string.Join(", ", FactionSpecifications.i.Factions.Select(f => f.Name));
		}

		protected override string Describe()
		{
			return "the planet's factions are " + (FactionSpecifications.i == null ? "none" : Shown()) + ", not " + Label + ",";
		}
	}

	/// <summary>Waits until the planet in use is the one of the name.</summary>
	public class ExpectPlanet : UiStep
	{
		protected override bool Try()
		{
			return Planet.i != null && Planet.i.File.Header.Name.ScrapableEnglish == Label;
		}

		protected override string Describe()
		{
			return "the planet in use is " + Planet.i?.File.Header.Name.ScrapableEnglish + ", not " + Label + ",";
		}
	}
}
