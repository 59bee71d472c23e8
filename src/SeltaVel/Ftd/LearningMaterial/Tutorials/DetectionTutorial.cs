/*
 * Builds a scripted in-game lesson on fitting detection equipment to an AI-controlled boat. A
 * static constructor loads a localisation file into a shared static field.
 * BanOperationsAndFlagCommensurateUis registers the inventory window type with the tutorial viewer
 * and stops one operation. InitialiseTutorial spawns a resource ring, the player's construct and
 * three enemy targets, then adds info messages and steps in sequence. Every step condition reads
 * the construct stored in ConstructOfInterest, so that field is set before any step is added.
 */
using System.Linq;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    /// <summary>
    /// Tutorial that guides the player from wireless receivers through processing cards to IR,
    /// optical, sonar and rangefinder detectors on a spawned boat.
    /// </summary>
    public class DetectionTutorial : TutorialFramework
    {
        /// <summary>
        /// The static constructor runs once, before the type is first used, so every instance
        /// shares the same _locFile.
        /// </summary>
        static DetectionTutorial()
        {
            _locFile = Loc.GetFile("Tutorial_Detection");
        }

        /// <summary>
        /// Adds the inventory GUI type to the viewer's ComensurateUiTypes list and passes the
        /// KeepShip operation to TutorialSettings.Stop.This.
        /// </summary>
        public override void BanOperationsAndFlagCommensurateUis()
        {
            // The player must open this window in several steps, so its type goes into the
            // ComensurateUiTypes list.
            TutorialViewer.i.ComensurateUiTypes.Add(typeof(SeltaVel.Ftd.Avatar.Build.InventoryGUI));
            SeltaVel.Ftd.LearningMaterial.LearningHelp.TutorialSettings.Stop.This(SeltaVel.Ftd.LearningMaterial.LearningHelp.Operation.KeepShip);
        }

        /// <summary>
        /// Spawns the scene and adds the tutorial content; the construct is assigned before any
        /// step so the conditions below have something to read.
        /// </summary>
        public override void InitialiseTutorial()
        {
            // The resource ring and the player's construct both spawn at the origin.
            SpawnResourceRing(Vector3.zero);
            // The returned construct is kept in ConstructOfInterest; every placement condition
            // below reads its block storage and first mainframe.
            ConstructOfInterest = SpawnFromBuiltInFolder("Neter/Player/TutorialDetection", Vector3.zero, Quaternion.identity, GAME_STATE.MyTeam, true);
            // The three targets sit 200 units along z and are spaced 50 apart on x (0, 50 and
            // 100). Each call asks separately for the first active non-player faction.
            SpawnFromBuiltInFolder("Neter/Player/TargetIR", new Vector3(0, 0, 200), Quaternion.identity, SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.GetFirstActiveNonPlayerFaction(), false);
            SpawnFromBuiltInFolder("Neter/Player/TargetVisual", new Vector3(50, 0, 200), Quaternion.identity, SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.GetFirstActiveNonPlayerFaction(), false);
            SpawnFromBuiltInFolder("Neter/Player/TargetSonar", new Vector3(100, 0, 200), Quaternion.identity, SeltaVel.Ftd.Planets.Instances.InstanceSpecification.i.GetFirstActiveNonPlayerFaction(), false);

            // The player appears 20 units above the construct, and the next call seats them in a
            // chair within 50 units.
            SpawnPlayer(new Vector3(0, 20, 0));
            StaticPlayers.PlacePlayerInNearbyChair(50f);

            // AddInfo takes only text, with no completion condition, unlike AddStep.
            AddInfo("This tutorial will show you how to place a working Detection system to allow the AI to properly target and predict enemy vehicles. The aim of the Detection system is to optimise the AIs <<Detection>> and <<Target prediction>> to suit your needs. It all starts with an AI Mainframe, which is already placed for you!");
            AddInfo("All Detection equipment requires a mainframe connection. We will start by placing a Wireless Receiver on the AI connectors that we'll be using for detection equipment. I've marked the locations in green.");
            // The lambda reads the current weapon slot on each evaluation; any slot other than 0
            // completes the step.
            AddStep("To allow AI control of the weapon change your weapon slot to an unused slot with the mouse wheel.",
                "Well done! AI will not fire if you have aiming control on the weapon.", () => PlayerInterface.Get_I_world_cControl().GetWeaponSlot() != 0);
            // The enum value passed to KeyDesc supplies the key label shown in the text.
            AddStep(string.Format("Enter <<Build Mode>> with <<{0}>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)38)),
                string.Format("Well done! You entered <<build mode>> with <<{0}>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)38)),
                PlayerInterface.Get_I_All_cBuild().IsActive);
            AddStep(string.Format("Open the <<inventory>> with <<{0}>>, select the <<AI Tab>> and select <<Wireless Transmitter>> then select <<Wireless Receiver>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                string.Format("Well done! You opened the inventory with {0}. Now open the AI tab and select Wireless Transmitter, then Wireless Receiver.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            // The same tab GUID recurs in every later step that asks for the AI tab.
            AddStep("Select the <<AI Tab>> and select <<Wireless Transmitter>>.",
                "Well done! You entered the <<AI>>. Now select <<Wireless Transmitter>>.",
                () => IsInInventoryTab(new System.Guid("aa3c8fc6-5182-4e23-bd7f-7c6bfb018218")));
            // The transmitter must be selected before the receiver step that follows, since both
            // steps check the currently selected block by GUID.
            AddStep("Select <<Wireless Transmitter>>",
                "Well done! You selected the <<Wireless Transmitter>>.",
                () => IsBlockSelected(new System.Guid("a56e0dcf-94e4-48a0-b8b9-5e33e0ab69cf")));
            AddStep("Select <<Wireless Receiver>>.",
                "Well done! You selected the <<Wireless Receiver>>.",
                () => IsBlockSelected(new System.Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca")));
            // Completes once the construct's wireless receiver store holds five or more entries;
            // the store count is read fresh on each check.
            AddStep("Place a <<Wireless Receivers>> on each of the AI connectors around the exterior of the boat. I've marked the AI connectors in green.",
                "Well done! You placed 3 Wireless Receivers.",
                () => ConstructOfInterest.BlockTypeStorage.AiWirelessReceiverStore.Count >= 5);
            AddInfo("<<Detection Equipment>> comes in several varieties, each with their own advantages and disadvantages. They all require line of sight to detect a target as well as units of <<General purpose processing power>> to run at peak efficiency.");
            // Repeats the inventory-open check; IsActiveInventory is again bound once through a
            // method group.
            AddStep(string.Format("Now we will place <<General purpose processing cards>> onto the AI Connectors. Open the <<inventory>> with <<{0}>>, select the <<AI Tab>> and select <<General purpose processing cards>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                string.Format("Well done! You opened the inventory with {0}. Now open the AI tab and select <<General purpose processing card>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            AddStep("Select the <<AI Tab>> and select <<General purpose processing card>>.",
                "Well done! You entered the <<AI>>. Now select <<General purpose processing card>>.",
                () => IsInInventoryTab(new System.Guid("aa3c8fc6-5182-4e23-bd7f-7c6bfb018218")));
            AddStep("Select <<General purpose processing card>>.",
                "Well done! You selected the <<General purpose processing card>>.",
                () => IsBlockSelected(new System.Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e")));
            // The seven KeyDesc results fill placeholders {0} to {6} in argument order. The
            // condition indexes MainframeStore[0], so the spawned construct must have at least one
            // mainframe. The step completes when that node's GppPower reaches 10 or more.
            AddStep(string.Format("Now place 8 <<General purpose processing cards>> into the <<AI Connectors>>. I've marked in blue the locations. <<Make sure the front of the cards face the Connectors>> or they won't work!. To rotate the <<Build Marker>> Press and hold <<{0}>> and then press <<{1}>> <<{2}>> <<{3}>> <<{4}>> <<{5}>> and <<{6}>> to rotate.", 
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)10), 
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)0), 
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)1), 
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)2), 
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)3), 
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)6), 
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)7)),
                "Well done! 8 <<General purpose processing cards>> have successfully connected.",
                () => ConstructOfInterest.BlockTypeStorage.MainframeStore[0].Node.GppPower >= 10f);
            // Explains why the 360 variant is used: it has a wider arc than the 90 and, unlike the
            // gimbal tracker, can make the first detection.
            AddInfo("The Infrared(IR) <<Detection Equipment>> can detect and track hot objects. We will start off with an <<IR Camera 360>> as it has a greater detection arc than the IR Camera 90 and can make an initial detection of a target unlike the IR Camera Gimbal Tracker.");
            AddStep(string.Format("Open the <<inventory>> with <<{0}>>, select the <<AI Tab>> and select <<Detection Equipment>> then select <<IR Camera 360>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                string.Format("Well done you opened the inventory with {0}. Now open the AI tab and select <<Detection Equipment>> then select <<IR Camera 360>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            AddStep("Select the <<AI Tab>> and select <<Detection Equipment>> then select <<IR Camera 360>>.",
                "Well done! You entered the <<AI>>. Now select <<Detection Equipment>> then select <<IR Camera 360>>.",
                () => IsInInventoryTab(new System.Guid("aa3c8fc6-5182-4e23-bd7f-7c6bfb018218")));
            // The block GUID checked here differs from the IR Camera 360 GUID in the next step.
            AddStep("Select <<Detection Equipment>> and select <<IR Camera 360>>.",
                "Well done! You selected the <<Detection Equipment>>. Now select <<IR Camera 360>>.",
                () => IsBlockSelected(new System.Guid("10a165d1-1333-4c57-a942-b857542c4b45")));
            AddStep("Select <<IR Camera 360>>.",
                "Well done! You selected the <<IR Camera 360>>.",
                () => IsBlockSelected(new System.Guid("60c591be-98fa-4844-b55b-6d55bc16493e")));
            // Counts detection components on the first mainframe's node whose DetectionType is
            // IR_Camera. One such component is enough to complete the step.
            AddStep("Now we will place a <<IR Camera 360>> onto one of the green AI connectors we hooked up to the mainframe previously. I've marked the AI connectors in green.",
                "Well done! The <<IR Camera 360>> has successfully connected.",
                () => ConstructOfInterest.BlockTypeStorage.MainframeStore.Blocks[0].Node.DetectionComponents.GetEnumerator().Count(t => t.ParametersAndMaths.DetectionType == DetectionType.IR_Camera) >= 1);
            // The message about the turret firing follows the IR camera step, so it appears only
            // after that step's condition is met.
            AddInfo("You will notice that the Turret has started to fire at the Target with Heat Decoys and large motor.");
            AddInfo("The Optical(camera) <<Detection Equipment>> can detect and track object by sight. We'll use a <<Camera 360>> as it has a greater detection arc than the Camera 90 and can make an initial detection of a target unlike the Camera Gimbal Tracker.");
            // No separate AI tab step follows for the camera, unlike the IR camera sequence.
            AddStep(string.Format("Open the <<inventory>> with <<{0}>> and select <<Camera 360>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                string.Format("Well done! You opened the inventory with {0}. Now select <<Camera 360>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            AddStep("Select <<Camera 360>>.",
                "Well done! You selected the <<Camera 360>>.",
                () => IsBlockSelected(new System.Guid("c68d0ed7-66d1-42cd-974e-01aa0f36c847")));
            // Uses the same count as the IR step, but filtered on Visual_Camera.
            AddStep("Now we will place a <<Camera 360>> onto one of the green AI connectors we hooked up to the mainframe previously.",
                "Well done! The <<Camera 360>> has successfully connected.",
                () => ConstructOfInterest.BlockTypeStorage.MainframeStore.Blocks[0].Node.DetectionComponents.GetEnumerator().Count(t => t.ParametersAndMaths.DetectionType == DetectionType.Visual_Camera) >= 1);
            AddInfo("You will notice that the Turret has started to fire at the Target with no heat signature (or begun tracking it if it is still firing at the previous target).");
            AddInfo("The Sonar <<Detection Equipment>> can detect and track underwater objects by emitting a sonar pulse. We'll use a <<Sonar 360>> as it has a greater detection arc than the Sonar 90.");
            // The key label is formatted into both the instruction and the completion text.
            AddStep(
                string.Format("Open the <<inventory>> with <<{0}>> and select <<Sonar 360>>.",
                KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                string.Format("Well done! You opened the inventory with {0}. Now select << Sonar 360>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            AddStep("Select <<Sonar 360>>.",
                "Well done! You selected the <<Sonar 360>>.",
                () => IsBlockSelected(new System.Guid("3deb411a-953b-45a7-955a-35a96ef4e86b")));
            // Filters on Active_Sonar; the text directs the player to the connector on the
            // underside of the hull.
            AddStep("Now we will place a <<Sonar 360>> onto the red AI connector on the bottom of the boat. I've marked the AI connector in red.",
                "Well done! The <<Sonar 360>> has successfully connected.", 
                () => ConstructOfInterest.BlockTypeStorage.MainframeStore.Blocks[0].Node.DetectionComponents.GetEnumerator().Count(t => t.ParametersAndMaths.DetectionType == DetectionType.Active_Sonar) >= 1);
            AddInfo("You will notice that the Turret has started to fire at the underwater Target (or begun tracking it if it is still firing at the previous target).");
            // Rangefinders are introduced as aiming aids for the turret, not as a means of first
            // detection.
            AddInfo("The Rangefinder <<Detection Equipment>> can be used quite effectively with turrets to enhance their targetting prediction. For now we will use a Range finder 5m and place it on the yellow AI connector on top of the APS cannon turret.");
            AddStep(string.Format("Open the <<inventory>> with <<{0}>> and select <<Coincidence rangefinders>> then select <<Range finder 5m>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                string.Format("Well done! You opened the inventory with {0}. Now select <<Coincidence rangefinders>>.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)60)),
                PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            AddStep("Select <<Coincidence rangefinders>> then <<Range finder 5m>>.",
                "Well done! You selected the <<Range finder 5m>>.",
                () => IsBlockSelected(new System.Guid("f8594608-c8c2-4544-94cb-8c0c78fbb4b0")));
            // The condition still reads the first mainframe on ConstructOfInterest, so the
            // rangefinder must link to that mainframe to count. The text warns the player to build
            // on the turret, not the hull.
            AddStep("Now we will place a <<Range finder 5m>> onto the yellow AI connectors on top of the turret. I've marked the AI connector in yellow. Make sure you are in build mode on the turret and not the hull!",
                "Well done! The <<Range finder 5m>> has successfully connected.", 
                () => ConstructOfInterest.BlockTypeStorage.MainframeStore.Blocks[0].Node.DetectionComponents.GetEnumerator().Count(t => t.ParametersAndMaths.DetectionType == DetectionType.Coincidence_Rangefinder) >= 1);
            AddInfo("You may notice that the Turret has better aiming for the above water targets now (if they are still alive).");
            AddInfo("In time you will find the combinations and placements of blocks that maximise Detection of a range of different targets while keeping your own detectability to a minimum.");
            // Explains that gimbal trackers need another detector before they can begin tracking a
            // target.
            AddInfo("Note that while Gimbal Tracker types provide enhanced detection of a single target, they cannot make the initial detection and thus rely on at least one other detector to begin tracking.");
            // KeyDesc is formatted into an info message as well as into steps.
            AddInfo(string.Format("Detection Equipment may be tuned by pressing <<{0}>> while mousing over any of the Detector blocks.", KeyDesc((SeltaVel.PlayerProfiles.KeyInputsFtd)8)));
            // This closing info message is the last content added; no step follows it.
            AddInfo("Well done this tutorial is complete!");
        }

        /// <summary>
        /// Assigned only in the static constructor. The message texts in this class are string
        /// literals and do not read from this file.
        /// </summary>
        public static ILocFile _locFile;
    }
}
