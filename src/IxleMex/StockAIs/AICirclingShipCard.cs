/*
 * Defines a stock AI card for surface ships that pairs a circle-at-distance behaviour with a hover
 * manoeuvre. The adjuster measures altitude from ground and requires 10 of water depth. It also
 * sets the minimum altitudes over water and land, and the maximum altitude, to 0. The behaviour
 * keeps a zero preferred altitude relative to its stability-based option. The base class applies
 * these settings only when it has just created a package for the card's fixed Guids.
 */
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

namespace IxleMex.StockAIs
{
    public class AICirclingShipCard : AISimpleCard<BehaviourCircleAtDistance, ManoeuvreHover>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// These Guids identify this card's packages to the base class, separately from the hover
        /// circling card, which uses the same generic types.
        /// </summary>
        public override Guid BehaviourGuid { get; } = new Guid("71edb474-3880-4370-9ac3-904340e0d049");
        public override Guid ManeouvreGuid { get; } = new Guid("b2dd5e68-1d77-4e88-a639-61bd1cf7ce86");
        static AICirclingShipCard()
        {
            _locFile = Loc.GetFile("AI_Cards_CirclingShip");
        }

        protected override void UpdateAdjuster()
        {
            // The only card shown here that uses a ground-relative reference; the airborne cards
            // use water and the tank uses terrain.
            Node.Master.Pack.Adjustments.AltReferenceType.Us = SeltaVel.Ai.Modules.Adjustment.AltRefType.ConstantOffsetFromGround;
            Node.Master.Pack.Adjustments.TerrainPredictionTime.Us = 10f;
            // The tank card sets LandHeightRequired here instead; this card asks for water depth.
            Node.Master.Pack.Adjustments.WaterDepthRequired.Us = 10f;
            Node.Master.Pack.Adjustments.MinimumAltitudeAboveWater.Us = 0f;
            Node.Master.Pack.Adjustments.MinimumAltitudeAboveLand.Us = 0f;
            // With both minimums and the maximum at 0, the altitude band collapses to zero.
            Node.Master.Pack.Adjustments.MaximumAltitude.Us = 0f;
        }

        protected override BehaviourCircleAtDistance MakeBehaviour()
        {
            BehaviourCircleAtDistance behaviour = new BehaviourCircleAtDistance();
            behaviour.IconGuid.AlterDefault(new Guid("cbbc8d37-a1ce-4472-b14f-e934fc96782f"));
            // Only the ship and tank cards change the altitude type; the other cards keep the
            // behaviour's default type and only change the preferred altitude.
            behaviour.AltitudeType.AlterDefault(AltitudeOptions.OffsetFromBestOptionForStability);
            // Zero offset from the chosen option, where the airborne cards use 200.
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
            // It uses the same description as the hover circling card, read from this card's own
            // localisation file.
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Circling ship card", true), _locFile.Get("SpecialDescription", "Circles around the enemy. Follows waypoints when no enemies are around.", true));
        }
    }
}
