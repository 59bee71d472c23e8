/*
 * Sets up a sky-fortress resource tutorial: it spawns a resource ring and a prebuilt fortress at
 * the origin, then the player 5 units up. It then queues plain English info entries and steps,
 * which are not localised. Steps check build mode, the open inventory, the selected inventory tab
 * or block by Guid, and block counts in the fortress's type stores. The same pattern of opening
 * the inventory, picking a tab and selecting a block repeats for the gatherer, the refinery and
 * the ammunition processor.
 */
using System;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials;

[Obsolete("Not used anymore")]
public class ResourceFortressTutorial : TutorialFramework
{
	/// <summary>
	/// Applies Operation.TotalBan through TutorialSettings.Stop, the same call as in the other
	/// tutorials.
	/// </summary>
	public override void BanOperationsAndFlagCommensurateUis()
	{
		TutorialSettings.Stop.This(Operation.TotalBan);
	}

	public override void InitialiseTutorial()
	{
		// The ring and the fortress are both spawned at the origin, so the fortress starts over
		// the ring.
		SpawnResourceRing(Vector3.zero);
		// ConstructOfInterest must be set before the steps, because their count checks read its
		// BlockTypeStorage.
		ConstructOfInterest = SpawnFromBuiltInFolder("Neter/Player/TutorialResourceFortress", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam);
		SpawnPlayer(new Vector3(0f, 5f, 0f));
		AddInfo("Battles are fought and fleets made using <<Materials>> and <<Processed Resources>>.");
		AddInfo("<<Materials>> are the building blocks of all components.");
		AddInfo("<<Processed Resources>> are <<Ammo>> <<Fuel>> and <<Energy>>.");
		AddInfo("You will learn how to build a <<Sky Fortress>> that gathers <<Material>> and is a floating base of operations to create <<Processed Resources>>.");
		AddInfo("<<Sky fortresses>> require <<Fortess Turbines>> to hover. The heavier they are and higher they are the more turbines they require. Turbines require power to run. Without enough turbines the fortress will start to self destruct. We have four turbines on the right hand side of the fortress. They emit green smoke normally and red when working too hard.");
		// The key description is built into the string at setup, so it reflects whatever KeyDesc
		// returns at that moment.
		AddStep($"Placing more turbines makes them more efficient and will release more power for other operations. Enter Build Mode with <<{KeyDesc(KeyInputsFtd.BuildMode)}>>.", $"Well done! You entered build mode with {KeyDesc(KeyInputsFtd.BuildMode)}.", () => PlayerInterface.Get_I_All_cBuild().IsActive());
		AddStep($"Open the inventory with <<{KeyDesc(KeyInputsFtd.Inventory)}>>, select the <<New Object tab>> and select <<SKY FORTRESS TURBINE>>.", "... in the inventory.", () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());
		AddStep("Open <<New Objects Tab>> and select <<SKY FORTRESS TURBINE>>.", "... in the New Objects Tab.", () => IsInInventoryTab(new Guid("e6de0d58-78f5-4e23-be78-21e5d1c29113")));
		AddStep("Select <<Sky Fortress Turbine>>.", "Well done! The turbine has been selected.", () => IsBlockSelected(new Guid("382a7650-2231-4867-96e4-8d97242a4741")));
		// Checks the total turbine count, at least 8, including any turbines the fortress was
		// spawned with, not only ones the player places.
		AddStep("Place 4 <<Sky Fortress Turbines>> on the left side of the fortress. <<I've marked the blocks red for you>>.", "Well done! Now we have 8 turbines.", () => ((IBlockToConstructBlockTypeStorage)ConstructOfInterest.BlockTypeStorage).FortressTurbinesStore.Count >= 8);
		AddInfo("Fortresses are good platforms for material collection and processing. Material gatherers collect resource from resource zones but require a lot of power.");
		AddStep($"Open the inventory with <<{KeyDesc(KeyInputsFtd.Inventory)}>>, select the <<Resources Tab>> and select the <<Material Gatherer>>.", "... in inventory.", () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());
		// The same tab Guid is used for the gatherer, refinery and ammunition steps, so all three
		// complete in the same tab.
		AddStep("Select the <<Resources Tab>> and select the <<Material Gatherer>>.", "... in resources tab.", () => IsInInventoryTab(new Guid("101e2c3b-7661-46bd-8a18-43fda730d00b")));
		AddStep("Select the <<Material Gatherer>>.", "well done! Material Gatherer selected.", () => IsBlockSelected(new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37")));
		// Passes once ResourceGathererStore holds any entry, wherever it was placed.
		AddStep("Let's place a Material Gatherer. A good location is marked in green for you but you can place it anywhere you want.", "Well done! The <<material gatherer will suck material from the resource zone into your material storage containers>>. You can <<process it into fuel using a fuel processor>>.", () => ((IBlockToConstructBlockTypeStorage)ConstructOfInterest.BlockTypeStorage).ResourceGathererStore.Count > 0);
		AddStep($"Open the inventory with <<{KeyDesc(KeyInputsFtd.Inventory)}>>, select the <<Resources Tab>> and select the <<Fuel Refinery>>.", "... in inventory.", () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());
		AddStep("Select the <<Resources Tab>> and select the <<Fuel Refinery>>.", "... in resources tab.", () => IsInInventoryTab(new Guid("101e2c3b-7661-46bd-8a18-43fda730d00b")));
		AddStep("Let's begin making some fuel to keep the engines going. Open the inventory and select the <<Fuel Refinery>>.", "Well done! The fuel refinery has been selected.", () => IsBlockSelected(new Guid("56b29112-55f3-4e0a-9279-f6437adb2847")));
		// Passes once FuelRefineryStore is non-empty, so any refinery anywhere on the fortress
		// counts.
		AddStep("Now place the Refinery somewhere. I've marked a location in blue but anywhere will do.", "Well done! Refinery placed.", () => ((IBlockToConstructBlockTypeStorage)ConstructOfInterest.BlockTypeStorage).FuelRefineryStore.Count > 0);
		AddInfo("With the refinery placed we begin to generate <<Fuel>> from our stored <<Material>>. The refinery has a lot of add ons but we don't need to worry about them just yet.");
		AddInfo("We can create <<Ammunition>> (A processed resource) using <<Ammunition Processors>>. Let's do that now...");
		AddStep($"Open the inventory with <<{KeyDesc(KeyInputsFtd.Inventory)}>>, select the <<Processed Resources Tab>> and select the <<Ammunition Processor>>.", "... in inventory.", () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());
		AddStep("Select the <<Resources Tab>> and select the <<Ammunition Processor>>.", "... in resources tab.", () => IsInInventoryTab(new Guid("101e2c3b-7661-46bd-8a18-43fda730d00b")));
		// Completes on selecting the processor by Guid. No count check follows before the closing
		// info.
		AddStep("Select the <<Ammunition processor>>", "Well done! The Ammunition processor has been selected.", () => IsBlockSelected(new Guid("b665e908-9db0-4c06-a209-1a7e9f41f283")));
		AddInfo("Well done! This tutorial is complete.");
	}
}
