/*
 * Builds a scripted CRAM cannon tutorial. InitialiseTutorial spawns a resource ring, the tutorial
 * construct on the player's team and the player, seats the player, then adds a long run of info
 * messages and steps. The steps walk through entering build mode, opening the inventory tab,
 * selecting a block and placing it. Placement is checked in one of two ways: by counting component
 * types on the first CRAM node, or by reading stats on the node of the first CRAM firing piece. A
 * build-mode, exit and fire sequence appears twice, before and after the high explosive and gauge
 * increaser section. BanOperationsAndFlagCommensurateUis registers the inventory GUI with the
 * viewer and stops saving.
 */
using System;
using SeltaVel.Core.Types;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using InventoryGUI = SeltaVel.Ftd.Avatar.Build.InventoryGUI;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    /// <summary>
    /// The whole script lives in InitialiseTutorial. ConstructOfInterest is assigned there before
    /// any step, so the predicates that read it reach the spawned cannon construct.
    /// </summary>
    [Obsolete("No longer used- replaced with APHE cram version")]
    public class CRAMTutorial : TutorialFramework
    {
        /// <summary>
        /// InventoryGUI here is the Avatar.Build type brought in through the using alias above. The
        /// method only adds it to TutorialViewer.i's ComensurateUiTypes and clears nothing.
        /// </summary>
        public override void BanOperationsAndFlagCommensurateUis()
        {
            //Reset the commensurate array
            TutorialViewer.i.ComensurateUiTypes.Add(typeof (InventoryGUI));
            // Registers Operation.Save with TutorialSettings.Stop, the same pair of calls the AI
            // tutorial makes.
            TutorialSettings.Stop.This(Operation.Save);
        }

        // CENTRAL CONTROLLER
        public override void InitialiseTutorial()
        {
            //Spawn the Envt
            SpawnResourceRing(Vector3.zero);

            // Spawn the Constructs
            ConstructOfInterest = SpawnFromBuiltInFolder("Neter/Player/TutorialCRAM", Vector3.zero, Quaternion.identity,
                GAME_STATE.MyTeam, true);
            
            //Spawn the player
            SpawnPlayer(new Vector3(0, 20, 0));

            //Place the player in the seat
            StaticPlayers.PlacePlayerInNearbyChair(50f);
            
            AddInfo("This tutorial will show you how to place a working CRAM cannon. It all starts with a Firing Piece, which is already placed for you!");
            // The next two steps pass method groups such as
            // PlayerInterface.Get_I_All_cBuild().IsActive rather than lambdas. C# calls
            // Get_I_All_cBuild() once, here, and binds the delegate to that returned object,
            // whereas the lambda form used elsewhere fetches the object again on every check.
            AddInfo("For the cannon to fire it will require an internal ammo supply. We will start by placing a couple of ammo boxes.");
            
            //Enter build mode
            AddStep($"Enter <<Build Mode>> on the turret by mousing over it and pressing <<{KeyDesc(KeyInputsFtd.BuildModeButton)}>>.", $"Well done you entered <<build mode>> with <<{KeyDesc(KeyInputsFtd.BuildModeButton)}>>.", PlayerInterface.Get_I_All_cBuild().IsActive);

            //Select the Ammo Box
            AddStep($"Open the <<inventory>> with <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>, select the <<CRAM Cannons Tab>> and select <<Ammo Box>>.", $"Well done you opened the inventory with {KeyDesc(KeyInputsFtd.OpenBlockInventory)}. Now open the CRAM Cannons tab and select Ammo Box.", PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            // Passes while IsInInventoryTab returns true for this GUID. The identical GUID is
            // checked again in the high explosive pellet sequence.
            AddStep("Select the <<CRAM Cannons Tab>> and select <<Ammo Box>>.", "Well done! You entered the <<CRAM Cannons Tab>>. Now select <<Ammo Box>>.", () => IsInInventoryTab(new Guid("8d2a776a-4779-4c8a-a2d0-c70b29d9acf3")));
            // This block GUID reappears in the later ammo box selection step, which waits on the
            // identical IsBlockSelected check.
            AddStep("Select <<Ammo Box>>.", "Well done! You selected the <<Ammo Box>>.", () => IsBlockSelected(new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2")));

            //Tell player about barrels
            AddInfo("<<Cannon Barrels>> are required for the cannon to shoot any real distance and come in several variants. Each have their own effect, however it is important to watch your barrels maximum <<Azimuth and Elevation>> firing arc, which can be viewed by mousing over the <<Firing Piece>>.");
            // Placement checks in this stretch count component types on the first CRAM node
            // against a lower bound. Barrels need at least 8 CannonPivotBarrel, and connectors
            // need at least 9 CannonConnector, which is the 8 placed plus the connector the
            // instruction calls existing. Extra blocks still pass, so 10 barrels also satisfy the
            // check.
            AddInfo("<<Motor Driven Barrels>> Increases the cannons maximum <<Azimuth and Elevation>> firing arc and so are a good place to start.");
            
            //Select Barrel
            AddStep($"Now we will place <<Motor Driven Barrels>> on the <<Firing Piece>>. Select <<Motor Driven Barrel>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>.", "Well done! You selected the Motor Driven Barrel.", () => IsBlockSelected(new Guid("54836777-b634-4a21-ab1e-2b0e426b640f")));

            //Place Barrel
            AddStep("Now place 8 <<Motor Driven Barrels>> in front of the <<Firing Piece>> in a straight line.", "Well done! 8 <<Motor Driven Barrels>> have successfully connected.", () => ConstructOfInterest.NodeSetsRestricted.CramNodes.Nodes[0].ComponentList.GetTypeCount<CannonPivotBarrel>() >= 8);
            
            
            //Tell player about six way connectors
            AddInfo("Its time to start expanding the size of our cannon to give more room to attach components. This is done via the <<Six Way Connector>>. They allow components to connect to the firing piece through them as long as there are no breaks of <<Six Way Connector>> between them and the <<Firing Piece>>.");

            //Select Six Way
            AddStep($"Now we will place <<Six Way Connectors>> onto the existing <<Six Way Connector>> or <<Firing Piece>>. Select <<Six Way Connector>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>.", "Well done! You selected the Six Way Connector.", () => IsBlockSelected(new Guid("64109192-fd8e-422b-a9e8-74295d3d74ea")));

            //Place Six Way
            AddStep("Now place 8 <<Six Way Connectors>> connecting to the existing <<Six Way Connector>> or <<Firing Piece>>.", "Well done! 8 <<Six Way Connectors>> have successfully connected.", () => ConstructOfInterest.NodeSetsRestricted.CramNodes.Nodes[0].ComponentList.GetTypeCount<CannonConnector>() >= 9);
           
            
                        
            //Telling player about auto loaders
            AddInfo("<<Autoloader>> increase the effect of <<Pellet Boxes>> and increase the cannon's fire rate if <<Ammo Boxes>> are attached to them. These attachments can connect to the top or sides of the <<Autoloader>>.");
            // The autoloader check counts 3 or more CannonAutoLoader on the same first CRAM node.
            // The ammo box check after it switches to the first CRAMFiringPieceStore entry and
            // requires Node.Stats.Compactors to reach 3, so it follows that stat rather than a
            // block count.
            AddInfo("<<Autoloaders>> orientation can be a bit disorientating at first, so we will use the <<Auto loader x3 automatic orientation>> variant for the moment.");
            
            //Select Auto Loader
            AddStep($"Now we will place <<Auto loader x3 automatic orientation>> onto the existing <<Six Way Connector>> or <<Firing Piece>>. Select <<Auto loader x3 Manual Orientation>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>> and then <<Auto loader x3 automatic orientation>> from the sub-tree.", "Well done! You selected the Auto loader x3 automatic orientation.", () => IsBlockSelected(new Guid("b20baa46-0a1c-482b-a3f9-bbb8c14520e2")));
            
            //Place Auto loader
            AddStep($"Now place 3 <<Autoloaders>> connecting to the existing <<Six Way Connector>> or <<Firing Piece>>.", "Well done! 3 <<Autoloaders>> have successfully connected.", () => ConstructOfInterest.NodeSetsRestricted.CramNodes.Nodes[0].ComponentList.GetTypeCount<CannonAutoLoader>() >= 3);
            
            //Select Ammo Box
            AddStep($"Now we will place <<Ammo Boxes>> onto the existing <<Autoloaders>>. Select the little cross box next to <<Auto loader x3 Manual Orientation>> or the <<CRAM Cannons Tab>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>. Then Select <<Ammo Box>>.", "Well done! you selected the Ammo Box.", () => IsBlockSelected(new Guid("2ae437c8-afe6-4d6d-9562-0423227878b2")));

            //Place Ammo Box
            AddStep($"Now place 3 <<Ammo Boxes>> connecting to the existing <<Autoloaders>>.", "Well done! 3 <<Ammo Boxes>> have successfully connected.", () => ConstructOfInterest.BlockTypeStorage.CRAMFiringPieceStore[0].Node.Stats.Compactors >= 3);


            //Pellet Boxes
            AddInfo("If you mouse over the <<Firing Piece>> you will notice that the rate of fire has increased from adding the <<Ammo Boxes>> to the <<Autoloaders>> compared to the <<Six Way Connector>>.");
            // The hardener step passes when the firing piece's Node.Stats.HardPerSec reaches 3. It
            // compares a stat value, not a number of pellet blocks, so it needs whatever placement
            // brings that stat to 3.
            AddInfo("Now it is time to get into the components that give the <<CRAM Cannon>> its name. There are 4 different <<Pellet Boxes>> that can be <<Packed>> into the shell. The larger the shell the more that can be packed. The slower the fire rate, the more time Pellets have to be packed into the shell.");
            AddInfo("<<Pellet Boxes>> also gain an increased <<Packing Rate>> from Autoloaders compared to attaching them directly to <<Six Way Connectors>>.");
            
            //Select 
            AddStep($"Lets start out with the <<Hardener Pellets>>. Select <<Hardener Pellets>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>.", "Well done! You selected the Hardening Pellet.", () => IsBlockSelected(new Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30")));
            
            // Place 
            AddStep("Now place 3 <<Hardener Pellets>> connecting to the existing <<Autoloaders>>.", "Well done! 3 <<Hardener Pellets>> have successfully connected.", () => ConstructOfInterest.BlockTypeStorage.CRAMFiringPieceStore[0].Node.Stats.HardPerSec >= 3);


            
            
            // The predictor step below counts CannonPredictor on the first CRAM node with a bound
            // of 1, so a single predictor completes it.
            AddInfo("If you mouse over the Firing Piece you will notice the <<Armour Piercing>> value has increased from the <<Hardener Pellets>>. As the cannon hasn't been fired in a while it is most likely at 100% pack density.");
            
            //Select 
            AddStep($"To make firing the Cannon easier we will add a <<Predictor>>. Select <<Predictor>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>.", "Well done! you selected the Hardening Pellet.", () => IsBlockSelected(new Guid("e34ec225-dda1-47fc-b56a-746da1965349")));

            //Place
            AddStep("Now place 1 <<Predictor>> connecting to the existing <<Six Way Connector>> or <<Firing Piece>>.", "Well done! 1 <<Predictor>> have successfully connected.", () => ConstructOfInterest.NodeSetsRestricted.CramNodes.Nodes[0].ComponentList.GetTypeCount<CannonPredictor>() >= 1);

            // The exit step uses a lambda calling IsInactive. The fire step passes when
            // KeypressCheck reports the primary or the secondary fire key after KeyRemap, and ||
            // skips the secondary check whenever the primary one is true.
            AddInfo("With the Predictor you will be able to see roughly where your Cannon shot will land while controlling it.");
            
            // Exit Build Mode
            AddStep($"Now leave build mode by pressing <<{KeyDesc(KeyInputsFtd.BuildModeButton)}>>.", $"Well done! You have left build mode by pressing {KeyDesc(KeyInputsFtd.BuildModeButton)}.", () => PlayerInterface.Get_I_All_cBuild().IsInactive());

            //Fire the cannon once
            AddStep($"Fire the <<CRAM Cannon>> so we can observe the pellets <<Pack Rate>> with either <<{KeyDesc(KeyInputsFtd.PrimaryFire)}>> or <<{KeyDesc(KeyInputsFtd.SecondaryFire)}>>.", "Well done! You have fired the cannon. Now we can see the shells being packed by mousing over the Firing Piece.", () => KeypressCheck(KeyRemap(KeyInputsFtd.PrimaryFire)) || KeypressCheck(KeyRemap(KeyInputsFtd.SecondaryFire)));
            
            
            
            //New Guns
            
            
            
            AddStep($"Enter <<Build Mode>> on the turret by mousing over it and pressing <<{KeyDesc(KeyInputsFtd.BuildModeButton)}>>.", $"Well done you entered <<build mode>> with <<{KeyDesc(KeyInputsFtd.BuildModeButton)}>>.", PlayerInterface.Get_I_All_cBuild().IsActive);

            // The build-mode step above and this inventory step use the method-group form again,
            // so the build interface object is captured at initialisation, as in the first pair.
            AddStep($"Open the <<inventory>> with <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>, select the <<CRAM Cannons Tab>> and select <<High Explosive Pellets>>.", $"Well done! You opened the inventory with {KeyDesc(KeyInputsFtd.OpenBlockInventory)}. Now open the CRAM Cannons tab and select High Explosive Pellets.", PlayerInterface.Get_I_All_cBuild().IsActiveInventory);
            // This is the same tab GUID as the first tab step. The pellet it leads to is then
            // selected with its own GUID.
            AddStep("Select the <<CRAM Cannons Tab>> and select <<High Explosive Pellets>>.", "Well done! You entered the <<CRAM Cannons Tab>>. Now select <<High Explosive Pellets>>.", () => IsInInventoryTab(new Guid("8d2a776a-4779-4c8a-a2d0-c70b29d9acf3")));

            //Select 
            AddStep($"Next we will add some <<High Explosive Pellets>>. Select <<High Explosive Pellets>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>.", "Well done! You selected the High Explosive Pellet.", () => IsBlockSelected(new Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955")));
            
            // Place 
            AddStep("Now place 3 <<Explosive Pellets>> connecting to the existing <<Autoloaders>>.", "Well done! 3 <<Explosive Pellets>> have successfully connected.", () => ConstructOfInterest.BlockTypeStorage.CRAMFiringPieceStore[0].Node.Stats.ExpPerSec >= 3);
            // The explosive pellet step above requires Stats.ExpPerSec to reach 3 on the first
            // firing piece, mirroring the hardener check on a different stat.
            AddInfo("If you mouse over the Firing Piece you will notice the <<Explosive Damage>> value has increased from the <<Explosive Pellets>>. You can mix and match any of the Pellet types, however they all contribute to the total <<Pack Density>>.");
            // The gauge increaser step below is checked through Stats.GaugeIncreasers reaching 3
            // on the same firing piece node rather than through a component count.
            AddInfo("CRAM Cannons really shine when firing large low rate of fire shells. For this we need <<Gauge Increasers>> which both increase the size of the cannon shell and lowers the rate of fire to give the pellets more time to be packed in.");
            
            
            //Select 
            AddStep($"Now we will place <<Gauge Increasers>>. Select <<Gauge Increase>> from the inventory <<{KeyDesc(KeyInputsFtd.OpenBlockInventory)}>>.", "Well done! You selected the Gauge Increasers.", () => IsBlockSelected(new Guid("9a3f63f4-48b6-4fe0-9f59-9fac3d073750")));

            // Place 
            AddStep("Now place 3 <<Gauge Increasers>> connecting to the existing <<Six Way Connectors>>.", "Well done! 3 <<Gauge Increasers>> have successfully connected.", () => ConstructOfInterest.BlockTypeStorage.CRAMFiringPieceStore[0].Node.Stats.GaugeIncreasers >= 3);

            // The exit and fire steps below repeat the earlier predicates, and only their messages
            // differ.
            AddInfo("If you mouse over the Firing Piece you will notice that almost all of the cannon shells stats have increased significantly at the expensive of a reduced rate of fire and increase in <<Recoil>>.");
            
            
            //Exit Build Mode
            AddStep($"Now leave build mode by pressing <<{KeyDesc(KeyInputsFtd.BuildModeButton)}>>.", $"Well done! You have left build mode by pressing {KeyDesc(KeyInputsFtd.BuildModeButton)}.", () => PlayerInterface.Get_I_All_cBuild().IsInactive());

            //Fire the cannon once
            AddStep($"Fire the <<CRAM Cannon>> so we can see the change in <<Recoil>> with either <<{KeyDesc(KeyInputsFtd.PrimaryFire)}>> or <<{KeyDesc(KeyInputsFtd.SecondaryFire)}>>.", "Well done! You have fired the cannon. You can see the increased recoil.", () => KeypressCheck(KeyRemap(KeyInputsFtd.PrimaryFire)) || KeypressCheck(KeyRemap(KeyInputsFtd.SecondaryFire)));
            
            // The closing notes are info entries only, and no step checks AI aiming, laser
            // targeters or fusing boxes.
            AddInfo("Note, that while a Predictor is handy for manually aiming the Cannon, it is not required for the AI to aim though.");

            AddInfo("The Laser targeter and Fusing box can be used to set up several different shell detonation styles. These include Inertial fuses for exploding on shields or Time from launch fuses for exploding shells even if its a near miss.");
            
            
            AddInfo("In time you will find the combinations and placements of blocks for a variety of different fire rates, shell power, speed and damage effects.");
            

            // This is the final entry, and nothing is added after it.
            AddInfo("Well done! This tutorial is complete!");

        }
    }
}
