/*
 * Models a laser cavity block that adds its energy storage to the capacity of a laser feeler
 * passing through it. Its capacity starts at the base cavity size and is scaled by the item's
 * CavitySize variable when the item is set. Along its local forward and back axis it connects only
 * to other cavities. On the four remaining sides it accepts only cavity modifications. Tooltip and
 * tech info report the resulting capacity.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Overworld.Objects;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Factories
{

    public class LaserCavity : LaserCavitylinePiece
    {
        public static ILocFile _locFile = Loc.GetFile("Laser_Cavity");

        public float energyPerCavity = LaserConstants.BaseCavitySize;

        protected override int ConnectionType => (int)LaserConnectionTypes.Cavity;

        public override void ItemSet()
        {
            base.ItemSet();
            // CavitySize defaults to 1, which keeps the base size. A value of 2 would double it.
            this.energyPerCavity *= this.item.Code.Variables.GetFloat("CavitySize", 1f);
        }

        public override void TagFeelerConnectRules(IConnectionTypes feeler)
        {
            base.TagFeelerConnectRules(feeler);
            // The forward and back faces continue the cavity line, while the side faces are where
            // modification blocks attach.
            if (feeler.LocalOutDirection == Vector3i.forward || feeler.LocalOutDirection == Vector3i.back)
            {
                feeler.SetConnection((int)LaserConnectionTypes.Cavity);
                feeler.SetNoConnection((int)LaserConnectionTypes.CavityModification);
            }
            else
            {
                feeler.SetNoConnection((int)LaserConnectionTypes.Cavity);
                feeler.SetConnection((int)LaserConnectionTypes.CavityModification);
            }
        }

        public override void FeelerFlowDown(LaserFeeler feeler)
        {
            base.FeelerFlowDown(feeler);
            // Capacity accumulates, so a line of three cavities adds three times energyPerCavity
            // to the feeler.
            feeler.energyCapacity += energyPerCavity;
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Cavity"), _locFile.Get("SpecialDescription", "Where the beam is generated based on connected pumps, storage, destabilisers and frequency doublers."));
        }

        public override BlockTechInfo GetTechInfo() => new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_EnergyStorageCapacity", "Energy storage capacity"), energyPerCavity);
        public override string GetConnectionInstructions() => _locFile.Get("Return_Connect", " Connect to a Laser coupler or another cavity.");
    }
}
