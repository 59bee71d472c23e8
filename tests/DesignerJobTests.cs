using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Persistence;
using Newtonsoft.Json;
using SeltaVel.Boot;
using SeltaVel.Boot.Instructions;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The designer jobs: from the main menu, building, saving, loading, restarting and going back (through the UI, as a
	/// user does, tests/UiDriver.cs), with what the designer refuses; the boot steps that open the designer and load a
	/// blueprint for the player's team (and focus the camera on it), and the start's one-argument form "Game x.blueprint".
	/// </summary>
	public class DesignerJobTests
	{
		const int Frames = 4800;

		// DesignerLoadRequest sets up the designer's resource zone as it opens the designer.
		const string DesignerOpened = "Created a new temporary RZ";

		const string Cancelled = "Boot script exception caught- cancelling boot script";

		/// <summary>The shipped default designer vehicle (Spawn-O-Fortress: three wood blocks in a row), in the install.</summary>
		internal static readonly string ShippedVehicle = Path.Combine(GameRun.GameFolder, "data-root", "Data", "StreamingAssets", "Blueprints",
			"Guides", "Examples", "Spawn-O-Fortress.blueprint");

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
			RunScript(run, GameRun.Step("GoToDesigner"), Load("LoadVehicle", ShippedVehicle), GameRun.Step("Wait", "\"Time\":1.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		[Fact]
		public void LoadVehicleAndFocus_SpawnsAndFocusesThePlayersCamera()
		{
			GameRun run = new GameRun();
			RunScript(run, GameRun.Step("GoToDesigner"), Load("LoadVehicleAndFocus", ShippedVehicle), GameRun.Step("Wait", "\"Time\":1.0"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// "Game x.blueprint" as the only argument (the start's own options would make it more than one), so the game
		/// runs until stopped: it opens at the boot menu, where the user presses Play, and is stopped once the designer has
		/// opened and had a few seconds for the load.
		/// </summary>
		[Fact]
		public void OneBlueprintArgument_OpensTheDesignerAndLoadsIt()
		{
			GameRun run = new GameRun();
			string blueprint = ShippedVehicle;
			ProcessStartInfo start = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = run.Folder
			};
			start.ArgumentList.Add(Path.Combine(GameRun.GameFolder, "Game.dll"));
			start.ArgumentList.Add(blueprint);
			start.Environment["HOME"] = run.Home;
			GameRun.PlayBeforeLaunch(start, Ui.BeforeLaunch(Ui.Press("BootMenu/ButtonPanel/Play")));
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

		/// <summary>The steps that take a new user from the start to the designer: the first profile, then "Designer Mode".</summary>
		static readonly string[] OpenTheDesigner =
		{
			Ui.Type("Profile name", "Tester"), Ui.Click("Create profile"), Ui.NotSee("Profile name"), Ui.Click("Designer Mode"),
			Ui.Step("SeeVehicles", "Name", "Spawn-O-Fortress", "Count", 1, "Blocks", 3), Ui.Step("LookAtVehicle"), Ui.Step("BuildKey")
		};

		static string Click(int x, int y, int z, int button, int blocks)
		{
			return Ui.Step("BuildClick", "X", x, "Y", y, "Z", z, "Button", button, "Blocks", blocks);
		}

		/// <summary>
		/// The designer job from the main menu on the shipped data: "Designer Mode" opens the designer with the default
		/// vehicle; the user builds on it (three blocks placed on top, one removed): a battery picked by a click on its tab of
		/// the inventory (E), which the pick closes, then a material storage by a single click on its search result, the
		/// inventory closed with E; saves it from the in-game menu under a name into the profile's folder (with both parts),
		/// loads it back, restarts the designer, saves the new vehicle under another name to the favourites bar, whose
		/// uncategorised designs list it by that name on the map (M), where a click on it builds a copy beside the vehicle,
		/// and returns to the main menu.
		/// </summary>
		[Fact]
		public void DesignerMode_BuildSaveLoadRestartAndBack()
		{
			string saved = Path.Combine("Player Profiles", "Tester", "Constructables", "My boat.blueprint");
			GameRun run = GameRun.Script(Frames, OpenTheDesigner.Concat(new[]
			{
				Ui.Key("E"), Ui.GuiClick("Propulsion"), Ui.GuiClick("Battery"), Ui.Step("InventoryClosed"), Click(0, 1, 0, 0, 4),
				Ui.Key("E"), Ui.GuiType("", "storage"), Ui.GuiClick("Material Storage"), Ui.Key("E"), Ui.Step("InventoryClosed"),
				Click(1, 1, 0, 0, 5), Click(2, 1, 0, 0, 6), Click(2, 1, 0, 1, 5),
				Ui.Event("GameMenuDesired"), Ui.Click("Designer"), Ui.Click("Save vehicle"), Ui.Click("Override and allow save"),
				Ui.Step("TreePick", "Label", "Tester"), Ui.Type("Name your vehicle", "My boat"), Ui.Click("as My boat"), Ui.NotSee("Name your vehicle"),
				Ui.Click("Load vehicle"), Ui.Step("TreePick", "Label", "Tester"),
				Ui.Step("TreePick", "Label", "My boat"), Ui.Click("Load My boat"), Ui.Step("SeeVehicles", "Name", "My boat", "Count", 2, "Blocks", 5),
				Ui.Click("Restart designer"), Ui.Click("Restart"), Ui.Step("SeeVehicles", "Name", "My boat", "Count", 0, "Blocks", 0),
				Ui.Step("SeeVehicles", "Name", "Spawn-O-Fortress", "Count", 1, "Blocks", 3),
				Ui.Event("GameMenuDesired"), Ui.Click("Designer"), Ui.Click("Save vehicle"), Ui.Click("Override and allow save"),
				Ui.Step("TreePick", "Label", "Tester"), Ui.Type("Name your vehicle", "Fav boat"), Ui.Click("*"), Ui.NotSee("Name your vehicle"),
				Ui.Key("M"), Ui.GuiClick("Build menu"), Ui.GuiClick("Msc"), Ui.GuiClick("Fav boat"),
				Ui.Step("SeeVehicles", "Name", "Fav boat", "Count", 2, "Blocks", 3), Ui.Key("M"),
				Ui.Event("GameMenuDesired"), Ui.Click("Designer"), Ui.Click("Main menu"), Ui.Click("Proceed to main menu"), Ui.See("Designer Mode"),
				GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			BlueprintFile file = new BlueprintFile(new FilesystemFileSource(Path.Combine(run.Home, "Documents", saved)));
			Assert.True(file.Exists, run.Output);
			Assert.Equal(5, file.BlockCount);
			// The first save of a new vehicle writes its name.
			string text = File.ReadAllText(Path.Combine(run.Home, "Documents", saved));
			Assert.Contains("\"blueprintName\":\"My boat\"", text);
			// The battery and the material storage picked in the inventory.
			Assert.Contains("\"8600329a-4b2b-44c7-8e66-634b0d81ce3d\"", text);
			Assert.Contains("\"8746f5b3-e2a6-4067-95bc-9da3900690f8\"", text);
		}

		/// <summary>
		/// The shipped Gunboat (a vehicle with weapons), loaded in the designer from "Built In", saved as a new vehicle
		/// into the profile's folder and loaded back with its block count; no pick or save logs an exception.
		/// </summary>
		[Fact]
		public void DesignerMode_SavesTheShippedGunboatAsANewVehicleAndLoadsItBack()
		{
			GameRun run = GameRun.Script(Frames, OpenTheDesigner.Take(5).Concat(new[]
			{
				Ui.Event("GameMenuDesired"), Ui.Click("Designer"), Ui.Click("Load vehicle"), Ui.Step("TreePick", "Label", "Built In"),
				Ui.Step("TreePick", "Label", "Custom Battle"), Ui.Step("TreePick", "Label", "Gunboat"), Ui.Click("Load Gunboat"),
				Ui.Step("SeeVehicles", "Name", "Gunboat", "Count", 1, "Blocks", 55), Ui.Step("LookAtVehicle", "Name", "Gunboat"),
				Ui.Click("Save vehicle"),
				Ui.Step("TreePick", "Label", "Tester"), Ui.Type("Name your vehicle", "Second boat"), Ui.Click("as Second boat"), Ui.NotSee("Name your vehicle"),
				Ui.Click("Load vehicle"), Ui.Step("TreePick", "Label", "Tester"), Ui.Step("TreePick", "Label", "Second boat"), Ui.Click("Load Second boat"),
				// The saved vehicle took the new name, and the loaded copy is beside it.
				Ui.Step("SeeVehicles", "Name", "Second boat", "Count", 2, "Blocks", 55), GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", Log(run));
			Assert.Equal(55, new BlueprintFile(new FilesystemFileSource(Path.Combine(run.Home, "Documents", "Player Profiles", "Tester", "Constructables", "Second boat.blueprint"))).BlockCount);
		}

		/// <summary>
		/// A missile weapon laid out in the designer: a missile controller, a medium launch pad and three gantries ahead of it,
		/// placed with the build tool; with no menu open (a menu pauses play, and the link waits a second of game time) the
		/// pad links its gantries and Q on it opens the missile editor, which opens only on a pad with a missile laid out.
		/// </summary>
		[Fact]
		public void Designer_PadLinksItsGantriesAndOpensTheMissileEditor()
		{
			GameRun run = GameRun.Script(Frames, OpenTheDesigner.Concat(new[]
			{
				Place("Missile Controller", 0, 4), Place("Medium Launch Pad", 1, 5), Place("Medium Missile Gantry", 2, 6),
				Place("Medium Missile Gantry", 3, 7), Place("Medium Missile Gantry", 4, 8), Click(0, 1, 1, 2, 8), Ui.Frames(150),
				Ui.Key("Q"), Ui.See("Save/Load"), GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// The interactive overlay: on the default vehicle with a material storage placed (built, so empty), out of build
		/// mode (B), Q held half a second opens the overlay on the vehicle looked at, and its "Designer Mode", "Refill",
		/// "Material" fill the storage to its capacity.
		/// </summary>
		[Fact]
		public void Designer_QHeldOpensTheOverlayWhoseRefillFillsTheMaterial()
		{
			GameRun run = GameRun.Script(Frames, OpenTheDesigner.Concat(new[]
			{
				Place("Material Storage", 0, 4), Ui.Key("B"), Ui.Step("SeeMaterial", "Name", "Spawn-O-Fortress", "Full", false),
				Ui.Step("LookAtVehicle"), Ui.Key("Q", 40), Ui.GuiClick("Designer Mode"), Ui.GuiClick("Refill"), Ui.GuiClick("Material"),
				Ui.Step("SeeMaterial", "Name", "Spawn-O-Fortress", "Full", true), GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// The block toolbar in build mode: with a battery in its second slot, a click on that slot (its icon's tip "tt1")
		/// makes the battery what the build tool places.
		/// </summary>
		[Fact]
		public void Designer_BlockToolbarSlotClickPicksItsBlockToBuildWith()
		{
			GameRun run = GameRun.Script(Frames, OpenTheDesigner.Concat(new[]
			{
				Ui.Step("PutInBuildToolbar", "Slot", 1, "Item", "Battery"), Ui.GuiClick("tt1"), Ui.Step("SeeBuildingWith", "Label", "Battery"),
				GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// Undo after a redo whose mirror copy could not be placed (its cell taken meanwhile): a material storage placed at
		/// 0,1,0 with its mirror at 2,1,0, undone, a battery put at 2,1,0, redone (the mirror cell is taken) and undone
		/// again removes only the storage; the battery stays.
		/// </summary>
		[Fact]
		public void Designer_UndoAfterARedoWithoutItsMirrorKeepsTheBlockInTheMirrorCell()
		{
			GameRun run = GameRun.Script(Frames, OpenTheDesigner.Concat(new[]
			{
				Ui.Step("MirrorPlaceUndoRedo"), GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
		}

		/// <summary>
		/// The designer selection, opened by a right click on "Designer Mode", on the loaded planet: the shipped planets hold
		/// no designer scenarios, so none is selected and the "vanilla" designer is offered; picking another planet in its
		/// browser keeps it so.
		/// </summary>
		[Fact]
		public void DesignerSelection_PickingAPlanetWithNoDesignerScenariosOffersTheVanillaDesigner()
		{
			GameRun run = GameRun.Script(Frames, Ui.Step("UiRightClick", "Label", "Designer Mode"), Ui.See("vanilla\" designer"),
				Ui.Click("browse other planets"), Ui.Step("PickInTree", "Label", "Glao"), Ui.Click("Load Glao"), Ui.See("Glao awaits"),
				Ui.See("vanilla\" designer"), GameRun.Step("CloseGame"));
			Assert.True(run.ExitCode == 0, run.Output);
			Assert.DoesNotContain("EXCEPTION", Log(run));
		}

		static string Place(string item, int z, int blocks)
		{
			return Ui.Step("BuildClick", "X", 0, "Y", 1, "Z", z, "Button", 0, "Blocks", blocks, "Item", item);
		}

		/// <summary>
		/// What the designer refuses: a block in a cell that touches nothing, a removal from an empty cell, and saving
		/// under an empty name (the save button reads "Invalid file name" and writes nothing).
		/// </summary>
		[Fact]
		public void Designer_RefusesLoosePlacementEmptyRemovalAndNamelessSave()
		{
			GameRun run = GameRun.Script(Frames, OpenTheDesigner.Concat(new[]
			{
				Click(0, 5, 0, 0, 3), Click(0, 1, 0, 1, 3),
				Ui.Event("GameMenuDesired"), Ui.Click("Designer"), Ui.Click("Save vehicle"), Ui.Click("Override and allow save"),
				Ui.Step("TreePick", "Label", "Tester"), Ui.Type("Name your vehicle", ""), Ui.Click("Invalid file name"), Ui.Frames(10),
				Ui.See("Name your vehicle"), GameRun.Step("CloseGame")
			}).ToArray());
			Assert.True(run.ExitCode == 0, run.Output);
			string folder = Path.Combine(run.Home, "Documents", "Player Profiles", "Tester", "Constructables");
			Assert.Empty(Directory.Exists(folder) ? Directory.GetFiles(folder, "*.blueprint") : new string[0]);
		}
	}

	/// <summary>Fails the boot script with a message (the run then exits with code 1).</summary>
	internal static class StepFailure
	{
		public static InstructionState Fail(string message)
		{
			AdvLogger.LogError("Designer step: " + message, LogOptions.ConsoleText | LogOptions.ImmediateWrite);
			return InstructionState.FailedAndAbortSequence;
		}
	}

	/// <summary>Turns the player's view onto the first vehicle of the player's team (of the name, when one is given), as moving the mouse does.</summary>
	public class LookAtVehicle : AbstractBootInstruction
	{
		public string Name { get; set; } = "";

		public override InstructionState Run()
		{
			MainConstruct vehicle = StaticConstructablesManager.constructables.FirstOrDefault(c => c.GetTeam() == GAME_STATE.MyTeam && (Name.Length == 0 || c.GetName() == Name));
			if (vehicle == null)
			{
				return StepFailure.Fail("no vehicle of the player's team to look at");
			}
			ClientInterface.GetInterface().Get_I_All_Movement().GetCamTransform().LookAt(vehicle.SafePosition);
			return InstructionState.Done;
		}
	}

	/// <summary>The build key: what the game's input code calls for it (cInput: Toggle on the build tool).</summary>
	public class BuildKey : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			return cBuild.GetSingleton().Toggle() ? InstructionState.Done : StepFailure.Fail("build mode did not start");
		}
	}

	/// <summary>
	/// Moves the build marker to a cell of the vehicle being built (as the marker keys do) and clicks there, with the
	/// item picked in the build menu when one is named: the left
	/// button places where the marker shows "add", the right removes where it shows "remove" (cBuild's click branches).
	/// Fails when the vehicle then has another number of blocks than Blocks.
	/// </summary>
	public class BuildClick : AbstractBootInstruction
	{
		public int X { get; set; }
		public int Y { get; set; }
		public int Z { get; set; }
		public int Button { get; set; }
		public int Blocks { get; set; }
		public string Item { get; set; } = "";

		public override InstructionState Run()
		{
			cBuild build = cBuild.GetSingleton();
			if (Item.Length > 0)
			{
				build.SetBlockToPlace(Configured.i.Get<ModificationComponentContainerItem>().Components.First(i => i.ComponentId.Name == Item));
			}
			build.buildMarker.transform.localPosition = new Vector3(X, Y, Z);
			build.DoBuildMode();
			if (Button == 0 && build.addRemove == enumAddRemove.add)
			{
				build.InstantiateBlock();
			}
			else if (Button == 1 && (build.addRemove == enumAddRemove.remove || build.addRemove == enumAddRemove.cannotAfford))
			{
				new RemoveBlockCommand(build.C, new Vector3i(X, Y, Z), build.buildMarker.mirror.Info).Apply();
			}
			int blocks = build.C.AllBasics.GetNumberBlocks();
			return blocks == Blocks ? InstructionState.Done : StepFailure.Fail("after a click at " + X + "," + Y + "," + Z + " the vehicle has " + blocks + " blocks, not " + Blocks);
		}
	}

	/// <summary>
	/// Places a material storage at 0,1,0 mirrored across x = 1 (so at 2,1,0 too), undoes it, places a battery at 2,1,0,
	/// redoes the storage (its mirror cell now taken) and undoes it again; fails unless the battery is still there.
	/// </summary>
	public class MirrorPlaceUndoRedo : AbstractBootInstruction
	{
		public override InstructionState Run()
		{
			cBuild build = cBuild.GetSingleton();
			ModificationComponentContainerItem items = Configured.i.Get<ModificationComponentContainerItem>();
			ItemDefinition storage = items.Components.First(i => i.ComponentId.Name == "Material Storage");
			ItemDefinition battery = items.Components.First(i => i.ComponentId.Name == "Battery");
			Vector3i here = new Vector3i(0, 1, 0);
			Vector3i mirrored = new Vector3i(2, 1, 0);
			PlaceBlockCommand place = new PlaceBlockCommand(build.C, here, Quaternion.identity, storage, 0,
				new MirrorInfo(MirrorMode.centre, MirrorPlane.forwardup, new Vector3(1f, 0f, 0f)));
			place.Execute();
			if (build.C.AllBasics.GetBlockViaLocalPosition(mirrored) == null)
			{
				return StepFailure.Fail("the mirrored storage was not placed");
			}
			place.Undo();
			new PlaceBlockCommand(build.C, mirrored, Quaternion.identity, battery, 0, MirrorInfo.none).Execute();
			place.Execute();
			place.Undo();
			Block left = build.C.AllBasics.GetBlockViaLocalPosition(mirrored);
			return left != null && left.item == battery ? InstructionState.Done : StepFailure.Fail("the battery at 2,1,0 was removed by the undo");
		}
	}

	/// <summary>Waits until the material of the named vehicle's force is empty (Full false) or at its capacity, above 0.</summary>
	public class SeeMaterial : UiStep
	{
		public string Name { get; set; } = "";
		public bool Full { get; set; }
		IResourcePacket _material;

		protected override bool Try()
		{
			_material = StaticConstructablesManager.constructables.FirstOrDefault(c => c.GetName() == Name)?.GetForce().Material;
			return _material != null && _material.Maximum > 0f && _material.Quantity == (Full ? _material.Maximum : 0f);
		}

		protected override string Describe()
		{
			return "no material " + (Full ? "at its capacity" : "empty") + " on " + Name + ": " + _material?.Quantity + " of " + _material?.Maximum;
		}
	}

	/// <summary>Puts the named item into a slot of the build toolbar, as the inventory's toolbar buttons do.</summary>
	public class PutInBuildToolbar : AbstractBootInstruction
	{
		public int Slot { get; set; }
		public string Item { get; set; } = "";

		public override InstructionState Run()
		{
			ItemDefinition item = Configured.i.Get<ModificationComponentContainerItem>().Components.First(i => i.ComponentId.Name == Item);
			MBuildToolbar_Ftd toolbar = ProfileManager.Instance.GetModule<MBuildToolbar_Ftd>();
			toolbar.ToolbarItems[Slot] = item;
			toolbar.ToolbarKeys[Slot] = item.ComponentId.Guid;
			return InstructionState.Done;
		}
	}

	/// <summary>Waits until the build tool builds with the item of the label.</summary>
	public class SeeBuildingWith : UiStep
	{
		protected override bool Try()
		{
			return cBuild.GetSingleton().BuildingWith.Item?.ComponentId.Name == Label;
		}

		protected override string Describe()
		{
			return "the build tool is not building with " + Label + " but " + cBuild.GetSingleton().BuildingWith.Item?.ComponentId.Name;
		}
	}

	/// <summary>Waits until the inventory is closed with build mode still on.</summary>
	public class InventoryClosed : UiStep
	{
		protected override bool Try()
		{
			return !InventoryGUI.Instance.MenuActive && cBuild.GetSingleton().IsActive();
		}

		protected override string Describe()
		{
			return "the inventory is still open";
		}
	}

	/// <summary>Waits until Count vehicles of the name are in play, each with Blocks blocks.</summary>
	public class SeeVehicles : AbstractBootInstruction
	{
		public string Name { get; set; } = "";
		public int Count { get; set; }
		public int Blocks { get; set; }
		int _frames;

		public override InstructionState Run()
		{
			List<MainConstruct> named = StaticConstructablesManager.constructables.Where(c => !c.Destroyed && c.GetName() == Name).ToList();
			if (named.Count == Count && named.All(c => c.AllBasics.GetNumberBlocks() == Blocks))
			{
				return InstructionState.Done;
			}
			if (++_frames < Ui.DefaultFrames)
			{
				return InstructionState.InProgress;
			}
			return StepFailure.Fail("vehicles in play: " + string.Join(", ", StaticConstructablesManager.constructables.Select(c => c.GetName() + " (" + c.AllBasics.GetNumberBlocks() + ")")));
		}
	}

	/// <summary>Right-clicks the shown button of the label (its RightClick(), what a right click does).</summary>
	public class UiRightClick : UiStep
	{
		protected override bool Try()
		{
			UiElement element = UiWalker.Find(Label, e => e.Target.GetType().GetMethod("RightClick", Type.EmptyTypes) != null);
			if (element == null)
			{
				return false;
			}
			element.Target.GetType().GetMethod("RightClick", Type.EmptyTypes).Invoke(element.Target, null);
			return true;
		}

		protected override string Describe()
		{
			return "no button \"" + Label + "\" to right-click";
		}
	}

	/// <summary>Clicks a name in the shown file browser: a file or folder of the open folder, else a folder under its root.</summary>
	public class TreePick : UiStep
	{
		protected override bool Try()
		{
			foreach (object gui in GuiDisplayer.GetSingleton().ActiveGuis.ToArray())
			{
				if (!(gui.GetType().GetField("Windows")?.GetValue(gui) is List<ConsoleWindow> windows))
				{
					continue;
				}
				foreach (ScreenSegmentTreeViewPopUp segment in windows.Where(w => !w.Closed && w.Screen != null).SelectMany(w => w.Screen.Segments.OfType<ScreenSegmentTreeViewPopUp>()))
				{
					if (segment.IsVisible && Pick(segment.Tree))
					{
						return true;
					}
				}
			}
			return false;
		}

		bool Pick(ITreeSelectorGuiElement tree)
		{
			Type type = tree.GetType();
			foreach (object file in (System.Collections.IEnumerable)type.GetField("Files").GetValue(tree))
			{
				if (((BaseFile)file).Name == Label)
				{
					type.GetMethod("Select").Invoke(tree, new[] { file });
					return true;
				}
			}
			if (GoTo(tree))
			{
				return true;
			}
			type.GetMethod("GoToRoot").Invoke(tree, null);
			return GoTo(tree);
		}

		bool GoTo(ITreeSelectorGuiElement tree)
		{
			Type type = tree.GetType();
			foreach (object folder in (System.Collections.IEnumerable)type.GetField("Folders").GetValue(tree))
			{
				if ((string)type.GetMethod("NameOf").Invoke(tree, new[] { folder }) == Label)
				{
					type.GetMethod("GoTo").Invoke(tree, new[] { folder });
					return true;
				}
			}
			return false;
		}

		protected override string Describe()
		{
			return "no file or folder \"" + Label + "\" in a shown file browser";
		}
	}
}
