/*
 * Runs a ring shield pipe block: it joins a shield ring, marks the ring as formed when a search
 * reaches the ring's governing generator, and opens that generator's UI on secondary interaction.
 * FeelerFlowDown records the feeler's direction, which BlowOut later uses to aim a beam when the
 * block is killed while linked and holding more than 50 energy. Pipes whose item sends forwards
 * register a delayed change listener; it rechecks line of sight out of the vehicle on four sides
 * and keeps the result in nullable per-side fields.
 */
using System;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.ChangeEvents.Listeners;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Blocks.RingShields
{
    public class RingShieldPipe : RingShieldComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Shields_Ring_Pipe");
        /// <summary>
        /// Set in FeelerFlowDown and read only by BlowOut, which turns it into a world direction
        /// for the beam.
        /// </summary>
        private Vector3 _explodeVehicleLocalDirection;
        /// <summary>
        /// Null means the side has not yet been evaluated; the first Changed call fills it in.
        /// </summary>
        private bool? cooledLeft;
        private bool? cooledRight;
        private bool? cooledUp;
        private bool? cooledDown;
        public bool GetsACoolingBonus { get; private set; } = false;
        protected override int ConnectionType => 0;

        public override void ItemSet()
        {
            base.ItemSet();
            // Set only when the item's connection info sends forwards, and it gates the listener
            // registration in StateChanged.
            if (item.Code.GroupConnectionInfo.SendDirections.Forwards)
                this.GetsACoolingBonus = true;
        }

        public override void FeelerFlowDown(RingShieldFeeler feeler)
        {
            this._explodeVehicleLocalDirection = (Vector3)feeler.ArrayDirection;
            base.FeelerFlowDown(feeler);
            feeler.Node.LogThisPipe(this);
        }

        protected override void OtherBlockFound(
          Block link,
          Vector3i pointToCheck,
          Vector3i arrayDirection,
          Vector3i localDirection,
          int jumpSize)
        {
            if (link is RingShieldGenerator shieldGenerator && shieldGenerator == this.Node.GoverningBlock)
                this.Node.RingFormedTemp = true;
        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (this.GetsACoolingBonus)
            {
                // The listener is added when the block becomes part of a construct and removed by
                // owner with the same -1 id when it leaves, so Changed only runs while attached.
                if (change.IsAvailableToConstruct)
                    GetConstructableOrSubConstructable().UpdatesRestricted.AddListener(new BlockGroupChangeListenerWithDelayAndUpdatePeriod(this, Changed, -1, 0.0f, 1f), false);
                else if (change.IsLostToConstructOrConstructLost)
                    GetConstructableOrSubConstructable().UpdatesRestricted.RemoveListener(this, -1);
            }
            if (!change.Killed)
                return;
            BlowOut();
        }

        private void BlowOut()
        {
            if (!LinkedUp)
                return;
            var energyUsed = this.Node.EnergyUsed;
            // At 50 or less nothing is fired; above it the node's energy is zeroed and the whole
            // amount goes into the beam.
            if (energyUsed <= 50.0)
                return;
            this.Node.EnergyUsed = 0.0f;
            var laserDamageHelper = new LaserDamageHelper();
            laserDamageHelper.SetTypes(true, false, false);
            var beamDirection = this.GetConstructableOrSubConstructable().SafeLocalDirectionToGlobalDirection(this._explodeVehicleLocalDirection);
            laserDamageHelper.Fire(GameWorldPosition, beamDirection, new LaserRequestReturn(energyUsed, 6, false), MainConstruct.GunnerReward);
            // The effect starts half a unit back along the beam, is destroyed after 2 seconds and
            // is parented to the construct so it moves with it.
            var beamEffect = R_Blocks.IonBeam.InstantiateACopy(GameWorldPosition - (beamDirection * 0.5f), Quaternion.LookRotation(beamDirection));
            UnityEngine.Object.Destroy(beamEffect, 2f);
            beamEffect.transform.parent = this.MainConstruct.myTransform;
        }

        private ChangeEffect Changed(ChangeType type)
        {
            // Left and down are the negated LocalRight and LocalUp.
            CheckCoolingBonus(type, -LocalRight, ref cooledLeft);
            CheckCoolingBonus(type, LocalRight, ref cooledRight);
            CheckCoolingBonus(type, LocalUp, ref cooledUp);
            CheckCoolingBonus(type, -LocalUp, ref cooledDown);
            return ChangeEffect.none;
        }

        private void CheckCoolingBonus(ChangeType type, Vector3i localDir, ref bool? cooled)
        {
            // A known false value is rechecked only when the change type has bit 2 set, and a
            // known true value only when bit 1 is set; for example, false with type 1 stays false.
            if (!cooled.HasValue)
                cooled = !GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, localDir);
            else if (cooled == false && ((uint)type & 2U) > 0U)
                cooled = GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, localDir);
            else
            {
                if (cooled != true || ((int)type & 1) <= 0)
                    return;
                cooled = GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, localDir);
            }
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Shielding ring pipe"), _locFile.Get("SpecialDescription", "Ring pipes allow the shield generators to function"));
            // The ring's tooltip and the edit hint only apply when the pipe is linked to a node.
            if (this.LinkedUp)
                this.Node.AppendToolTip(tip);
            if (!this.LinkedUp)
                return;
            tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToEdit", "Press <<Q>> to edit the shield strength of this ring"));
        }

        public override string GetConnectionInstructions() => _locFile.Get("Return_Connect", "Connect to a shield ring generator or another shield ring");

        public override void Secondary(Transform t)
        {
            if (!this.LinkedUp)
                return;
            // Opens the UI of the ring's governing generator, not of this pipe.
            new ShieldGeneratorUi(this.Node.GoverningBlock).ActivateGui(GuiActivateType.secondary);
        }
    }
}
