/*
 * Implements a block that, when triggered, runs a fill from the cell in front of it to collect
 * blocks and sub-constructs, then rebuilds them as a new vehicle. Separate marks the separator's
 * own cell, runs SeparatorFill, and passes what the fill touched to DisconnectTheseIntoNewVehicle.
 * That method spawns the vehicle and moves each block in through PositionBlockInVehicle. Whether
 * the originals are deleted or left as repairable damage comes from the PermanentlyRemove setting
 * in Data, which is edited through the popup opened by Secondary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Separator
{
    public class Separator : Block
    {
        /// <summary>
        /// Localisation file for this block; each Get call passes a key followed by the English
        /// fallback text.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Misc_Separator");
        
        
        public override bool ReleaseLocked()
        {
            // The block stays locked only while the "separator" feature is not released; any other
            // release state unlocks it.
            return FeatureRelease.IsReleased("separator") == ReleaseState.NotReleased;
        }

        /// <summary>
        /// Settings object created with unique id 0; Separate reads its PermanentlyRemove flag.
        /// </summary>
        public SeparatorData Data
        {
            get;
            set;
        } = new SeparatorData(0U);

        protected override void AppendToolTip(ProTip tip)
        {
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Separator", true), _locFile.Get("SpecialDescription", "Allows separation from the vehicle of all blocks attached to the front face", true));
            tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToTrigger", "Press <<Q>> to trigger the separation!", true));
            tip.InfoOnly = false;
        }

        public Vehicle Separate()
        {
            // Separation is refused in multiplayer: the player gets an info message and no vehicle
            // is made.
            if (Core.Net.IsConnected)
            {
                InfoStore.Add(_locFile.Get("Info_SeparatorsDoNotWorkInMulti", "Separators do not work in multiplayer", true));
                return null;
            }
            SeparatorVisitedStorage separatorVisitedStorage = new SeparatorVisitedStorage();
            // The fill and its block storage both come from the construct the separator sits on,
            // whether sub-construct or main; the last argument, 1, is the fill iteration.
            SeparatorFill separatorFill = new SeparatorFill(separatorVisitedStorage, GetConstructableOrSubConstructable().AllBasicsRestricted.ElementStorage, GetConstructableOrSubConstructable().AllBasicsRestricted, 1);
            try
            {
                // The separator's own cell is marked with 1, the same value as the fill iteration,
                // which is the mark PrepInitial refuses to start on; the fill then starts one cell
                // forward, at LocalPosition + LocalForward.
                separatorVisitedStorage.Write(LocalPosition, 1);
                separatorFill.Run(new SeparatorFillOperation(LocalPosition + LocalForward));
            }
            catch (ArithmeticException)
            {
                // An arithmetic failure during the fill aborts separation with nothing
                // disconnected.
                return null;
            }
            // Only touched blocks are checked here, so if the fill reached sub-constructs but no
            // blocks, nothing is separated and null is returned.
            if (separatorFill.BlocksTouched.Count > 0)
            {
                // The sets are copied into lists before any block is moved.
                Vehicle result = DisconnectTheseIntoNewVehicle(separatorFill.BlocksTouched.ToList(), separatorFill.SubConstructsTouched.ToList(), Data.PermanentlyRemove.Us);
                RecalculateVehicleSizeAfterDisconnect();
                return result;
            }
            return null;
        }

        public override bool ShallIApplyCollisionDamage()
        {
            return false;
        }

        private Vehicle DisconnectTheseIntoNewVehicle(List<Block> blocksTouched, List<SubConstruct> subConstructsTouched, bool permanentlyRemove)
        {
            // The new construct joins the current fleet but is never made flagship, gets a new
            // force, is placed at this block's universal position and rotation, is named
            // "Separated vehicle" and is given this block's team.
            MainConstruct mainConstruct = new BlueprintInitialisation
            {
                FleetAdjuster = new PutInFleet(MainConstruct.GetFleet(), enumFlagshipCreationChoice.never),
                ForceAdjuster = new MakeForce()
            }.Run(new BlueprintPositioning(PlanetList.MainFrame.FramePositionToUniversalPosition(GameWorldPosition), GameWorldRotation), new NewPlayerVehicleVehicleSpawning(_locFile.Get("String_Vehicle", "Vehicle", true))
            {
                MakeDefaultBlock = false,
                AssignNameToForce = true,
                NewVehicleName = _locFile.Get("String_SeparatedVehicle", "Separated vehicle", true)
            }, GetTeam());
            // Creator details are copied from the parent before sub-constructs are loaded, because
            // each sub-construct is loaded with the new vehicle's details.
            mainConstruct.CreatorDetails = ((object)MainConstruct as MainConstruct).CreatorDetails;
            AllConstruct allBasics = (AllConstruct)GetConstructableOrSubConstructable();
            // Blocks are moved before sub-constructs.
            foreach (Block block in blocksTouched)
            {
                PositionBlockInVehicle(mainConstruct, allBasics, block, permanentlyRemove);
            }
            foreach (SubConstruct subConstruct in subConstructsTouched)
            {
                PositionSubConstructInVehicle(mainConstruct, subConstruct, permanentlyRemove);
            }
            if (mainConstruct.MyRigidbody != null)
            {
                // Carries over the parent's velocity so the separated part keeps moving with it.
                mainConstruct.MyRigidbody.velocity = ((ICastableParent)MainConstruct).Velocity;
            }
            // Shifts the new vehicle by this block's world-space forward vector.
            mainConstruct.MainThreadPosition += GameWorldForwards;
            // The as cast yields null if the construct is not a Vehicle.
            return (object)mainConstruct as Vehicle;
        }

        private void PositionSubConstructInVehicle(MainConstruct vehicle, SubConstruct sc, bool permanentlyRemove)
        {
            sc.Item.LoadSubConstruct(vehicle.CreatorDetails);
        }
        
        /// <summary>
        /// Recreates one block in the new vehicle: a fresh instance of the same item is added at
        /// the original's world position and rotation, converted to the vehicle's local frame, and
        /// keeps the original's colour.
        /// </summary>
        private void PositionBlockInVehicle(MainConstruct vehicle, AllConstruct constructToRemoveFrom, Block block, bool permanentlyRemove)
        {
            Block copy = block.item.GetClass();
            Vector3 v = vehicle.SafeGlobalToLocal(block.GameWorldPosition);
            Quaternion q = vehicle.SafeGlobalRotationToLocalRotation(block.GameWorldRotation);
            vehicle.AddBlock(copy, (Vector3i)v, q, block.color, false);
            // Settings are copied from the original to the new instance before the original is
            // removed or damaged below.
            RootCopyPaster.Copy(block);
            RootCopyPaster.Paste(copy);
            // An AprilFirst original is told not to explode before it is removed or damaged.
            if (block is AprilFirst aprilFirst)
            {
                aprilFirst.DontExplode();
            }
            // Permanent removal deletes the original from the design; otherwise it stays in the
            // design as killed and turns to damage, so it can be repaired.
            if (permanentlyRemove)
            {
                ((IAllBasicsRestricted)constructToRemoveFrom.AllBasics).PermanentlyRemoveBlock(block, true);
                return;
            }
            ((IAllBasicsRestricted)constructToRemoveFrom.AllBasics).BlockKilledButMaintainedInDesign(block);
            block.TurnToDamage();
        }
        
        private void RecalculateVehicleSizeAfterDisconnect()
        {
        }

        public override void Secondary(Transform T)
        {
            // Secondary interaction opens the separator settings as a popup.
            new SeparatorUi(this).ActivateGui(GuiActivateType.Popup);
        }
    }
}
