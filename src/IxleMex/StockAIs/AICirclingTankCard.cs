/*
 * Defines a stock AI card for ground vehicles that pairs a circle-at-distance behaviour with a
 * hover manoeuvre. It is set up like the ship card, except that altitude is measured from terrain
 * and 5 of land height is required instead of a water depth. The base class creates both packages
 * under the fixed Guids when they are missing. Only then does it call UpdateAdjuster, which zeroes
 * the minimum and maximum altitudes.
 */
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

namespace IxleMex.StockAIs
{
    public class AICirclingTankCard : AISimpleCard<BehaviourCircleAtDistance, ManoeuvreHover>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Distinct Guids keep this card's packages apart from the ship card's, which has identical
        /// generic types.
        /// </summary>
        public override Guid BehaviourGuid { get; } = new Guid("fc33aa22-1670-440a-ba7d-e91635ad6bde");
        public override Guid ManeouvreGuid { get; } = new Guid("f9fd7471-85b6-4427-b2d3-5afd8acdac59");
        static AICirclingTankCard()
        {
            _locFile = Loc.GetFile("AI_Cards_CirclingTank");
        }

        protected override void UpdateAdjuster()
        {
            // Terrain-relative reference; the ship card uses ground and the airborne cards use
            // water.
            Node.Master.Pack.Adjustments.AltReferenceType.Us = SeltaVel.Ai.Modules.Adjustment.AltRefType.ConstantOffsetFromTerrain;
            Node.Master.Pack.Adjustments.TerrainPredictionTime.Us = 10f;
            // The land counterpart of the ship card's WaterDepthRequired of 10.
            Node.Master.Pack.Adjustments.LandHeightRequired.Us = 5f;
            Node.Master.Pack.Adjustments.MinimumAltitudeAboveWater.Us = 0f;
            Node.Master.Pack.Adjustments.MinimumAltitudeAboveLand.Us = 0f;
            // Minimums and maximum are all 0, as on the ship card.
            Node.Master.Pack.Adjustments.MaximumAltitude.Us = 0f;
        }

        protected override BehaviourCircleAtDistance MakeBehaviour()
        {
            BehaviourCircleAtDistance behaviour = new BehaviourCircleAtDistance();
            behaviour.IconGuid.AlterDefault(new Guid("cbbc8d37-a1ce-4472-b14f-e934fc96782f"));
            // The same altitude option and zero preferred altitude as the ship card.
            behaviour.AltitudeType.AlterDefault(AltitudeOptions.OffsetFromBestOptionForStability);
            behaviour.PreferredAltitude.AlterDefault(0f);
            return behaviour;
        }
        protected override ManoeuvreHover MakeManoeuvre()
        {
            ManoeuvreHover manoeuvre = new ManoeuvreHover();
            return manoeuvre;
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            // It uses the same fallback description as the ship card; only the localisation file
            // and name differ.
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Circling tank card", true), _locFile.Get("SpecialDescription", "Circles around the enemy. Follows waypoints when no enemies are around.", true));
        }
    }
}
