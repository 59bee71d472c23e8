/*
 * Builds a scripted AI tutorial. InitialiseTutorial spawns a resource ring, the player's tutorial
 * vehicle, an enemy craft and the player, then adds informational messages and steps in call
 * order. The enemy craft belongs to the first active non-player faction and sits 1000 units away
 * along z. Each AddStep pairs an instruction and a success message with a predicate that reads
 * live game state, such as the weapon controller's fire rate, the build marker cell or the
 * mainframe's routine packages. The first marker position is read from ConstructOfInterest right
 * away, so the vehicle must be spawned and assigned before any step is added.
 * BanOperationsAndFlagCommensurateUis separately registers the inventory GUI type with the viewer
 * and stops the Save operation.
 */
using System;
using System.Linq;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
   /// <summary>
   /// The whole script lives in InitialiseTutorial; the spawning, step and info calls it uses are
   /// defined outside this class.
   /// </summary>
   [Obsolete("use this only for scavenging for text")]
    public class AiTutorial : TutorialFramework
    {
        /// <summary>
        /// Adds to ComensurateUiTypes on TutorialViewer.i without clearing it, so what repeated
        /// calls leave behind depends on that collection's own handling of duplicates.
        /// </summary>
        public override void BanOperationsAndFlagCommensurateUis()
        {
            TutorialViewer.i.ComensurateUiTypes.Add(typeof (InventoryGUI));
            TutorialSettings.Stop.This(Operation.Save);
        }

        // CENTRAL CONTROLLER
        public override void InitialiseTutorial()
        {
            // Spawn the Envt
            SpawnResourceRing(Vector3.zero);
            
            // Spawn the vehicle
            ConstructOfInterest = SpawnFromBuiltInFolder("Neter/Player/TutorialAi", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, true);

            //Spawn NPC craft
            SpawnFromBuiltInFolder("Neter/DWG/Rat", new Vector3(0f,0f, 1000f), Quaternion.identity, Planets.Instances.InstanceSpecification.i.GetFirstActiveNonPlayerFaction(), false);

            //Spawn player
            SpawnPlayer(new Vector3(0, 20, 0));
            
            //Place the player in the seat
            StaticPlayers.PlacePlayerInNearbyChair(50f);
            
            //Intro
            AddInfo("This tutorial will show you how to build an <<artificial intelligence (AI)>> network on your vehicle.");
            AddInfo("AI has two main roles- controlling weapons with <<local weapon controllers>> and controlling movement with <<naval AI cards>> or <<aerial AI cards>>.");
            AddInfo("We start with an almost finished vehicle. You will simply hook up the different sections of the AI to the mainframe and watch how it behaves.");
            AddInfo("The local weapon controller can control the gun on the turret above it. Read the technical notes in the inventory to find out more.");
            
            //Lower fire rate to <2 shots per second
            var tutorialSnippet = AddStep("Find the local weapon controller and reduce the maximum fire rate to just below 2 shots per second.", "Well done! A low fire rate will help keep the ship stable and conserve ammunition.", () => ConstructOfInterest.BlockTypeStorage.LocalWeaponControllerStore[0].Data.MaximumFireRate < 2);
            // The marker is read now, at initialisation, from the first local weapon controller,
            // so the spawned vehicle needs at least one controller or the [0] index throws. The
            // step's predicate above also indexes [0] and uses a strict less-than, so 1.99 passes
            // and 2.0 does not.
            tutorialSnippet.MarkerPosition = ConstructOfInterest.BlockTypeStorage.LocalWeaponControllerStore[0].LocalPosition;
            
            //Set the weapon slot to an unused one
            AddStep("To allow AI control of the weapon change your weapon slot to an unused slot with the mouse wheel.", "Well done! AI will not fire if you have aiming control on the weapon.", () => PlayerInterface.Get_I_world_cControl().GetWeaponSlot() != 0);
            // The step above passes for any weapon slot other than 0. Strings built with KeyDesc
            // in the next steps are interpolated once, here, so rebinding a key later does not
            // change text already added.
            AddInfo("Notice that the local weapon controller is inactive despite enemy ships in the area. That is because it has no link to the mainframe.");
            
            // Build mode
            AddStep($"We will build a connector to link up the mainframe to the local weapon controller. Enter build mode by pressing <<{KeyDesc(KeyInputsFtd.BuildModeButton)}>>.", "Well done! You are in build mode.", () => PlayerInterface.Get_I_All_cBuild().IsActive());
            
            // Open inventory and select the correct item
            AddStep($"Now open the inventory by pressing <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>, then go to the <<AI>> tab and select the <<AI connector (6 way)>>.", "... the inventory is open.", () => this.PlayerInterface.Get_I_All_cBuild().IsActiveInventory());
            // Opening the inventory, reaching the tab for this GUID and holding the block for the
            // next GUID are three separate predicates. Each gets its own step even though the
            // open-inventory instruction already mentions all three actions.
            AddStep("Go to the <<AI>> tab and select the <<AI connector (6 way)>>.", "... in AI tab.", () => IsInInventoryTab(new Guid("AA3C8FC6-5182-4E23-BD7F-7C6BFB018218")));
            AddStep("Now select the 6 way connector.", "Well done! The connector has been selected.", () => IsBlockSelected(new Guid("F29B1372-F4F3-4305-AA85-5FE214361FB7")));
            
            // This is the cell in the construct's local grid where the first connector must go.
            // The step below compares the build marker's local position with it by equality, so
            // only this exact cell passes, and (0, 1, 2) would not.
            var arrayPosition = new Vector3i(0, 1, 3);
            
            //Move the build marker to appropriate place
            var weaponGapMarkerStep = AddStep("Move the build marker to the marked position, bridging the gap between mainframe and local weapon controller.", "Well done! You are in position and ready to place the connector.", () => PlayerInterface.Get_I_All_cBuild().GetBuildMarkerLocalPosition() == arrayPosition);
            // The same vector is used as the step's marker, so the highlighted cell and the
            // checked cell stay identical.
            weaponGapMarkerStep.MarkerPosition = arrayPosition;
            
            //Place block
            AddStep("Now place the connector by pressing left mouse button.", "Well done! The connector has been placed and the mainframe and local weapon controller are connected.", () => ConstructOfInterest.BlockTypeStorage.LocalWeaponControllerStore.Blocks.FirstOrDefault()?.LinkedUp ?? false);
            
            // The connector step above takes the first block in the local weapon controller store
            // with ?. and ?? false, so an empty store yields false instead of a null reference.
            AddInfo("You can modify and enhance AI behaviour with cards by placing them in card slot components.");
            AddInfo("To enable movement of the ship you need to place a <<naval movement card>> into a <<card slot>> component. Both of these have been placed for you but you need to connect them.");            
            AddInfo("Connect the card slots at the rear of the ship to the mainframe using a second 6 way connector block.");
           
            // Build New Section
            var arrayPosition2 = new Vector3i(0, 1, 0);

            // This is the second connector cell, (0, 1, 0). The placement check after it ignores
            // this cell and instead scans the first mainframe's packages for a ShipMovement
            // routine, so any link that brings such a routine in passes.
            var cardSlotGapMarkerStep = AddStep("Move the build marker to the marked position, bridging the gap between mainframe and the card slots.", "Well done! You are in position and ready to place the connector.", () => PlayerInterface.Get_I_All_cBuild().GetBuildMarkerLocalPosition() == arrayPosition2);
            cardSlotGapMarkerStep.MarkerPosition = arrayPosition2;
            
            //Place block
            AddStep("Now place the connector by pressing left mouse button.", "Well done! The connector has been placed and the mainframe and AI cards are connected.", () => ConstructOfInterest.BlockTypeStorage.MainframeStore[0].Node.Master.Pack.Packages.Any(t => t.RoutineType == AiRoutineType.ShipMovement));

            //Explain wireless transmission
            AddInfo("Wireless communications are possible through transmitter components and receiver components.");
            // The transmitter placement step below passes once the first AI node lists any
            // detection components, meaning a count of 1 or more.
            AddInfo("There are 3 sets of AI components with wireless receiver dishes. Place a <<Wireless Transmitter>> above one of the connecter blocks to connect them.");

            //Select Wireless Transmitter
            AddStep("Select the <<Wireless Transmitter>> from the AI tab of the inventory.", "Well done! Transmitter selected.", () => IsBlockSelected(new Guid("A56E0DCF-94E4-48A0-B8B9-5E33E0AB69CF")));
            
            //Place block
            AddStep("Place the wireless transmitter above the mainframe or one of the connectors.", "Well done! All other components are now connected.", () => ConstructOfInterest.NodeSets.AiNodes.Nodes[0].DetectionComponents.Count > 0);

            AddInfo("You have now wirelessly connected a number of pieces of <<detection>> components to the mainframe. The mainframe can now see the enemy vehicle and will engage it.");
            AddInfo("Why not have a look at all of the AI components on this raft and learn what they do?");
            AddInfo("Well done! The tutorial is complete.");
        }      
    }
}
