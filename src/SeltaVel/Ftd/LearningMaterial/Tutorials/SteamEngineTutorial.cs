/*
 * Builds a guided steam-engine tutorial on top of TutorialFramework. Setup places a resource ring,
 * a prebuilt construct and the player, and blocks flying for the session. InitialiseTutorial then
 * registers info messages and steps in a fixed order, each step pairing a prompt, a completion
 * message and a condition lambda. The conditions read build-mode and inventory state, the selected
 * block, or the steam node sets of ConstructOfInterest. All text comes from one shared
 * localisation file. Most counts are taken from the first node of a node set, and the turbine
 * middle check reads two nodes.
 */
using System;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    /// <summary>
    /// A concrete tutorial that supplies a ban list and a scripted sequence of steps to the
    /// framework it derives from.
    /// </summary>
    public class SteamEngineTutorial : TutorialFramework
    {
        /// <summary>
        /// Static, so the localisation file is fetched once when the class initialises and is
        /// shared by all instances. Each lookup passes a key together with the English text for
        /// that entry, and Format also fills the {0} placeholder.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Tutorial_SteamEngines");

        /// <summary>
        /// Called by the framework to restrict what the player may do during the tutorial.
        /// </summary>
        public override void BanOperationsAndFlagCommensurateUis()
        {
            // Only Operation.Fly is stopped here, so all other operations stay available while
            // building.
            TutorialSettings.Stop.This(Operation.Fly);
        }

        /// <summary>
        /// Sets up the scene and then registers the whole script. Every condition lambda reads
        /// ConstructOfInterest, so that field must be assigned before any step is registered.
        /// </summary>
        public override void InitialiseTutorial()
        {
            SpawnResourceRing(Vector3.zero);
            // The construct is spawned at the origin with no rotation on the player's team. Later
            // checks inspect its NodeSetsRestricted, so this is the construct whose blocks the
            // player builds on.
            ConstructOfInterest = SpawnFromBuiltInFolder("Neter/Player/TutorialSteamEngine", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam);
            // The player is spawned 20 units above the origin, after the construct already exists
            // there.
            SpawnPlayer(new Vector3(0f, 20f, 0f));
            // The player is seated only after both the construct and the player are spawned, with
            // 50f passed as the argument.
            StaticPlayers.PlacePlayerInNearbyChair(50f);

            AddInfo(_locFile.Get("Info_Goal", "This tutorial will show you how to place a working steam engine that burns material to create power. Steam engines can create engine power, battery power or a mixture of both. It all starts with a Steam control block, which is already placed for you!"));

            AddInfo(_locFile.Get("Info_SizeVariants", "There are two size variants of the steam engine, for this tutorial we'll use the small variant. We will start by placing a small boiler to produce steam to drive the rest of the components."));

            // KeyDesc is evaluated here, once, when the strings are built. Both texts show the key
            // binding as it was at initialisation. The lambda is stored rather than run, so it
            // sees build-mode state at whatever time it is checked.
            AddStep(_locFile.Format("Snippet_EnterbuildMode", "Enter <<Build Mode>> with <<{0}>>.", KeyDesc(KeyInputsFtd.BlueprintMode)), _locFile.Format("Snippet_EnterbuildMode_Completed", "Well done you entered <<build mode>> with <<{0}>>.", KeyDesc(KeyInputsFtd.BlueprintMode)), () => PlayerInterface.Get_I_All_cBuild().IsActive());

            // Completion needs only an open inventory. Choosing the tab and the blocks named in
            // the text is checked by the next three steps.
            AddStep(_locFile.Format("Snippet_OpenInventory", "Open the <<inventory>> with <<{0}>>, select the <<Steam Engines Tab>> and select <<Steam Control (small)>> then <<Boiler (small)>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Completed", "Well done! You opened the inventory with {0}. Now open the steam engines tab and select Steam Control (small) then Boiler (small).", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            // The same tab GUID is reused by every later steam-tab step (gears, turbine, piping,
            // wheel), so all of them test for the same inventory tab.
            AddStep(_locFile.Get("Snippet_SteamTab", "Select the <<Steam Engines Tab>>, then select <<Steam Control (small)>> and then <<Boiler (small)>>."), _locFile.Get("Snippet_SteamTab_Completed", "Well done! You entered the <<Steam Engines Tab>>. Select Steam Control (small) then Boiler (small)."), () => IsInInventoryTab(new Guid("41f497f0-7f23-4d77-a204-d61644912d26")));

            // Passes once the selected block matches this GUID. The following step needs a
            // different GUID, so the player has to change the selection to move on.
            AddStep(_locFile.Get("Snippet_SelectSteamControl", "Select <<Steam Control (small)>> and then <<Boiler (small)>>."), _locFile.Get("Snippet_SelectSteamControl_Completed", "Well done! You selected the <<Steam Control (small)>>. Select the Boiler (small)."), () => IsBlockSelected(new Guid("0639fbba-70be-4398-857c-6786dab39bea")));

            AddStep(_locFile.Get("Snippet_SelectBoiler", "Select <<Boiler (small)>>."), _locFile.Get("Snippet_SelectBoiler_Completed", "Well done! You selected the <<Boiler (small)>>."), () => IsBlockSelected(new Guid("811379b2-2e27-4268-b821-940766960802")));

            // Both parts must hold on the first boiler node: at least four SteamBoiler components
            // and a non-null governing block. For example, four boilers that produce no governing
            // block still fail, and three connected boilers fail on the count.
            AddStep(_locFile.Get("Snippet_PlaceBoilers", "Place 4 <<Boiler (small)s>> in a line connected out of the back of the steam control. I've marked in orange the locations."), _locFile.Get("Snippet_PlaceBoilers_Completed", "Well done! You placed 4 boiler segments."), () => ConstructOfInterest.NodeSetsRestricted.BoilerNodes.Nodes[0].ComponentList.GetTypeCount<SteamBoiler>() >= 4 && ConstructOfInterest.NodeSetsRestricted.BoilerNodes.Nodes[0].GetGoverningBlockIfOneExists() != null);

            AddInfo(_locFile.Get("Info_GearsAndCranks", "We now have working steam production the main. Next we will place the gearbox and crank system that uses the steam."));

            // Like the other inventory steps, this one is satisfied by any open inventory,
            // whatever tab or block is showing.
            AddStep(_locFile.Format("Snippet_OpenInventory_Gears", "Open the <<inventory>> with <<{0}>>, select the <<Steam Engines Tab>> and select <<Gearbox small>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Gears_Completed", "Well done! You opened the inventory with {0}. Now open the steam engines tab and select Steam Control (small).", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SelectSteamTab_Gears", "Select the <<Steam Engines Tab>>, then select <<Gearbox small>>."), _locFile.Get("Snippet_SelectSteamTab_Gears_Completed", "Well done! You entered the <<Steam Engines Tab>>. Select Gearbox small."), () => IsInInventoryTab(new Guid("41f497f0-7f23-4d77-a204-d61644912d26")));

            // This gearbox GUID is checked again by the wheel section further down.
            AddStep(_locFile.Get("Snippet_SelectGears", "Select <<Gearbox small>>."), _locFile.Get("Snippet_SelectGears_Completed", "Well done! You selected the <<Gearbox small>>."), () => IsBlockSelected(new Guid("a91233a6-a786-4ca8-b50f-9faca5cb3733")));

            // Placing the gearbox is detected through the crank node set: the step passes as soon
            // as that set holds at least one node.
            AddStep(_locFile.Get("Snippet_PlaceGears", "Place the <<Gearbox small>>. I've marked in black the location."), _locFile.Get("Snippet_PlaceGears_Completed", "Well done! You placed the Gearbox."), () => ConstructOfInterest.NodeSetsRestricted.SteamCrankNodes.NodeCount > 0);

            AddInfo(_locFile.Get("Info_Gears", "<<Gearboxes>> produce engine power depending on the amount of kinetic force stored in the crank."));

            AddInfo(_locFile.Get("Info_Cranks", "Now we will place some <<Cased crank>> pieces onto the back of the gearbox for the pistons to use."));

            AddStep(_locFile.Format("Snippet_OpenInventory_Cranks", "Open the <<inventory>> with <<{0}>> and select <<Cased Crank>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Cranks_Completed", "Well done! You opened the inventory with {0}. Now select Cased crank.", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SelectCrank", "Select <<Cased Crank>>."), _locFile.Get("Snippet_SelectCrank_Completed", "Well done! You selected the <<Cased Crank>>."), () => IsBlockSelected(new Guid("afbc81cf-82bc-4f9b-a96d-079f5cd12130")));

            // Reads Nodes[0] of the crank set, which the gearbox step has just made non-empty. It
            // needs two or more SteamCrankCrank components on that node.
            AddStep(_locFile.Get("Snippet_PlaceCranks", "Place 2 <<Cased cranks>> in a line connected out of the back of the <<Gearbox>>. I've marked in bright green the locations."), _locFile.Get("Snippet_PlaceCranks_Completed", "Well done! You placed the Cased cranks."), () => ConstructOfInterest.NodeSetsRestricted.SteamCrankNodes.Nodes[0].ComponentList.GetTypeCount<SteamCrankCrank>() >= 2);

            AddInfo(_locFile.Get("Info_Pistons", "Now that we have some Cranks for the pistons to use, its time to place the pistons."));

            AddStep(_locFile.Format("Snippet_OpenInventory_Pistons", "Open the <<inventory>> with <<{0}>> and select <<Piston 2m>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Pistons_Completed", "Well done! You opened the inventory with {0}. Now select Piston 2m.", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SelectPiston", "Select <<Piston 2m>>."), _locFile.Get("Snippet_SelectPiston_Completed", "Well done! You selected the <<Piston 2m>>."), () => IsBlockSelected(new Guid("a054889a-5380-4361-95e0-4482cf8bbe9f")));

            // The threshold is four SteamCrankPiston components on the same first crank node,
            // matching two pistons on each side of the two cranks.
            AddStep(_locFile.Get("Snippet_PlacePistons", "Place 2 <<Piston 2ms>> either side of the two cranks (4 total) facing towards them. I've marked in bright blue the locations."), _locFile.Get("Snippet_PlacePistons_Completed", "Well done! You placed the Pistons."), () => ConstructOfInterest.NodeSetsRestricted.SteamCrankNodes.Nodes[0].ComponentList.GetTypeCount<SteamCrankPiston>() >= 4);

            AddInfo(_locFile.Get("Info_HowPistonsWork", "Once the pistons have steam piping connected to the back of them the gearbox will start to produce engine power as the crank rotates. For now though we will look at the battery production components and connect the steam piping later."));

            AddStep(_locFile.Format("Snippet_OpenInventory_Turbine", "Open the <<inventory>> with <<{0}>>, select the <<Steam Engines Tab>> and select <<Turbine generator (small)>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Turbine_Completed", "Well done! You opened the inventory with {0}. Now open the steam engines tab and select Turbine generator (small).", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SteamTab_Turbine", "Select the <<Steam Engines Tab>>, then select <<Turbine generator (small)>>."), _locFile.Get("Snippet_SteamTab_Turbine_Completed", "Well done! You entered the <<Steam Engines Tab>>. Select Turbine generator (small)."), () => IsInInventoryTab(new Guid("41f497f0-7f23-4d77-a204-d61644912d26")));

            AddStep(_locFile.Get("Snippet_SelectTurbine", "Select <<Turbine generator (small)>>"), _locFile.Get("Snippet_SelectTurbine_Completed", "Well done! You selected the <<Turbine generator (small)>>."), () => IsBlockSelected(new Guid("33d7dc96-ff04-4178-8f67-9c380d26f168")));

            // Requires exactly two turbine nodes. A third generator forming its own node keeps
            // this step incomplete, and the middles step below relies on two nodes being present.
            AddStep(_locFile.Get("Snippet_PlaceTurbine", "Place two <<Turbine generator (small)s>> facing towards the front of the ship. I've marked in dark purple the locations."), _locFile.Get("Snippet_PlaceTurbine_Completed", "Well done! You placed the Turbine generators."), () => ConstructOfInterest.NodeSetsRestricted.SteamTurbineNodes.NodeCount == 2);

            AddInfo(_locFile.Get("Info_Turbine", "The turbine generator needs turbine housing to spin the generator to produce battery power. While you dont need the front or end turbine housing variants the blocks need to face outwards away from the generator."));

            AddStep(_locFile.Format("Snippet_OpenInventory_Middle", "Open the <<inventory>> with <<{0}>> and select <<Middle>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Middle_Completed", "Well done! You opened the inventory with {0}. Now select Middle.", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SelectMiddle", "Select <<Middle>>."), _locFile.Get("Snippet_SelectMiddle_Completed", "Well done! You selected the <<Middle>>."), () => IsBlockSelected(new Guid("caeab2bf-c814-43f2-a220-e13b6d557034")));

            // Each of the two turbine nodes needs three or more SteamTurbine components. Six
            // middles split four and two would still fail, because one node would have only two.
            AddStep(_locFile.Get("Snippet_PlaceMiddles", "Place 3 <<Middles>> out of the back of both the <<Turbine generators>> (6 total) facing towards the front of the boat. I've marked in bright pink the locations."), _locFile.Get("Snippet_PlaceMiddles_Completed", "Well done! You placed the turbine Middles."), () => ConstructOfInterest.NodeSetsRestricted.SteamTurbineNodes.Nodes[0].ComponentList.GetTypeCount<SteamTurbine>() >= 3 && ConstructOfInterest.NodeSetsRestricted.SteamTurbineNodes.Nodes[1].ComponentList.GetTypeCount<SteamTurbine>() >= 3);

            AddInfo(_locFile.Get("Info_Connecting", "Now its time to connect the pistons and turbines to the boiler via steam piping so that they can function. You will need to use the different variants of the steam piping for this, ensure there are no steam leaks at the end."));

            AddStep(_locFile.Format("Snippet_OpenInventory_Piping", "Open the <<inventory>> with <<{0}>>, select the <<Steam Engines Tab>> and select <<Steam piping>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Piping_Completed", "Well done! You opened the inventory with {0}. Now open the steam engines tab and select Steam piping>.", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SteamTab_Piping", "Select the <<Steam Engines Tab>>, then select <<Steam piping>>."), _locFile.Get("Snippet_SteamTab_Piping_Completed", "Well done! You entered the <<Steam Engines Tab>>. Select Steam piping."), () => IsInInventoryTab(new Guid("41f497f0-7f23-4d77-a204-d61644912d26")));

            AddStep(_locFile.Get("Snippet_SelectPiping", "Select <<Steam piping>>."), _locFile.Get("Snippet_SelectPiping_Completed", "Well done! You selected the <<Steam piping>>."), () => IsBlockSelected(new Guid("1bc2df6d-f59e-40f4-ade3-83a357676123")));

            // The ternary checks NodeCount first, so Nodes[0] is read only when a pipe node exists
            // and the step fails while none does. When it exists, that first node needs 15 or more
            // SteamPipe components and zero Exhausts, which is the "no leaks" condition in the
            // prompt.
            AddStep(_locFile.Get("Snippet_PlacePiping", "Place 15 <<Steam pipes>> to connect the pistons and turbines to the boiler. I've marked in white the locations. You will need to use different variants to connect them all and ensure there are no leaks."), _locFile.Get("Snippet_PlacePiping_Completed", "Well done! You placed the Turbine generators."), () => ConstructOfInterest.NodeSetsRestricted.SteamPipeNodes.NodeCount > 0 ? ConstructOfInterest.NodeSetsRestricted.SteamPipeNodes.Nodes[0].ComponentList.GetTypeCount<SteamPipe>() >= 15 && ConstructOfInterest.NodeSetsRestricted.SteamPipeNodes.Nodes[0].Exhausts.Count() == 0 : false);

            // This entry builds its text with string.Format on the fetched string instead of
            // _locFile.Format. The result is the same: {0} is replaced by the TriggerJettison key
            // description.
            AddInfo(string.Format(_locFile.Get("Info_StartingToTurn", "With the steam connected you can see the Pistons start to turn and both engine and battery power increase. You can increase the boilers <<Burn rate>> to increase steam pressure by pressing <<{0}>> on the steam controller."), KeyDesc(KeyInputsFtd.TriggerJettison)));

            // BurnRate is cast to Var<float> and its Us value is compared to 1f exactly. A burn
            // rate of 0.99 or 1.01 keeps the step open. GoverningBlock is read directly on the
            // first boiler node, whose governing block was required by the boiler step.
            AddStep(_locFile.Format("Snippet_IncreaseBurnRate", "Press <<{0}>> on the <<Steam control (small)>> and increase the burn rate to 1.00.", KeyDesc(KeyInputsFtd.TriggerJettison)), _locFile.Get("Snippet_IncreaseBurnRate_Completed", "Well done! You increased the burn rate."), () => ((Var<float>) ConstructOfInterest.NodeSetsRestricted.BoilerNodes.Nodes[0].GoverningBlock.Data.BurnRate).Us == 1f);

            AddInfo(_locFile.Get("Info_MorePower", "With the burn rate increased you'll see the steam pressure increase and the pistons spinning faster. This gives you more power at the cost of burning more material."));

            AddInfo(_locFile.Get("Info_FinalComponent", "Theres one final component set which provides additional battery power. We will add a wheel and crank shaft generators to boost battery power output."));

            // Opens the wheel section, which again asks first for an open inventory and then for
            // the steam tab.
            AddStep(_locFile.Format("Snippet_OpenInventory_Wheel", "Open the <<inventory>> with <<{0}>>, select the <<Steam Engines Tab>> and select <<Gearbox (small)>>, then select <<Wheel>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Wheel_Completed", "Well done! You opened the inventory with {0}. Now open the steam engines tab and select Gearbox (small), then select Wheel.", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SteamTab_Wheel", "Select the <<Steam Engines Tab>> and select <<Gearbox (small)>>, then select <<Wheel>>."), _locFile.Get("Snippet_SteamTab_Wheel_Completed", "Well done! You entered the <<Steam Engines Tab>>. Select Gearbox (small) then select Wheel."), () => IsInInventoryTab(new Guid("41f497f0-7f23-4d77-a204-d61644912d26")));

            // Reuses the gearbox GUID from the earlier gear step. The player must select the
            // gearbox before the wheel step can pass.
            AddStep(_locFile.Get("Snippet_Gears_Wheel", "Select <<Gearbox (small)>> and select <<Wheel>>."), _locFile.Get("Snippet_Gears_Wheel_Completed", "Well done! You selected the <<Geabox (small)>>. Select Wheel."), () => IsBlockSelected(new Guid("a91233a6-a786-4ca8-b50f-9faca5cb3733")));

            AddStep(_locFile.Get("Snippet_SelectWheel", "Select <<Wheel>>."), _locFile.Get("Snippet_SelectWheel_Completed", "Well done! You selected the <<Wheel>>."), () => IsBlockSelected(new Guid("abd1afe4-2fb2-4f91-94aa-39d56f94ca05")));

            // One SteamCrankWheel on the first crank node is enough. Its position is not checked,
            // only that it joined that node.
            AddStep(_locFile.Get("Snippet_PlaceWheel", "Place the <<Wheel>> at the end of the Cased cranks. I've marked in dark green the location."), _locFile.Get("Snippet_PlaceWheel_Completed", "Well done! You placed the Wheel."), () => ConstructOfInterest.NodeSetsRestricted.SteamCrankNodes.Nodes[0].ComponentList.GetTypeCount<SteamCrankWheel>() >= 1);

            AddInfo(_locFile.Get("Info_Wheel", "The wheel can be used to drive up to four crank shaft generators."));

            AddStep(_locFile.Format("Snippet_OpenInventory_Gen", "Open the <<inventory>> with <<{0}>> and select <<Generator>>.", KeyDesc(KeyInputsFtd.OpenInventory)), _locFile.Format("Snippet_OpenInventory_Gen_Completed", "Well done! You opened the inventory with {0}. Now select Generator.", KeyDesc(KeyInputsFtd.OpenInventory)), () => PlayerInterface.Get_I_All_cBuild().IsActiveInventory());

            AddStep(_locFile.Get("Snippet_SelectGenerator", "Select <<Generator>>."), _locFile.Get("Snippet_SelectGenerator_Completed", "Well done! You selected the <<Generator>>."), () => IsBlockSelected(new Guid("4e4e3ca6-b90d-484d-80e4-6fe6b0261532")));

            // Needs two or more SteamCrankGenerator components on the first crank node, the same
            // node the cranks, pistons and wheel were counted on.
            AddStep(_locFile.Get("Snippet_PlaceGenerator", "Place 2 <<Generators>> either side of the <<Wheel>> facing towards the front of the boat. I've marked in dark blue the locations."), _locFile.Get("Snippet_PlaceGenerator_Completed", "Well done! You placed the Generators."), () => ConstructOfInterest.NodeSetsRestricted.SteamCrankNodes.Nodes[0].ComponentList.GetTypeCount<SteamCrankGenerator>() >= 2);

            // From here to the end the entries are information only, with no completion
            // conditions.
            AddInfo(_locFile.Get("Info_Combinations", "In time you will find the combinations and placements of blocks that suits either your engine power or battery power requirements."));

            AddInfo(_locFile.Get("Info_LargerBoilers", "Note that single larger boilers of both variants are more efficient for material burn than multiple smaller ones with more steam controllers. The single boiler will have a slower heating time than the multiple boilers however."));

            AddInfo(_locFile.Get("Info_PressureRelease", "You can use Pressure release vents to get rid of excess pressure as well as show that your vehicle is steam powered."));

            // The last entry registered, so the completion message follows all build steps and
            // notes.
            AddInfo(_locFile.Get("Info_Completed", "Well done this tutorial is complete!"));
        }
    }
}
