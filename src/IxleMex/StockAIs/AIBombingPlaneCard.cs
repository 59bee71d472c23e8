/*
 * Defines a stock AI card that pairs a bombing-run behaviour with an airplane manoeuvre. The base
 * class creates each package only if none with its fixed Guid exists, and applies UpdateAdjuster
 * only after a creation. This card differs from the hover version in its Guids, its localisation
 * file and a default pitch for altitude changes on the manoeuvre.
 */
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

namespace IxleMex.StockAIs
{
    public class AIBombingPlaneCard : AISimpleCard<BehaviourBombingRun, ManoeuvreAirplane>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Must stay distinct from every other card's Guids, because the base class matches
        /// packages on the master by these values alone.
        /// </summary>
        public override Guid BehaviourGuid { get; } = new Guid("4fa72f1b-9400-4581-9154-9eb7b8f2e463");
        public override Guid ManeouvreGuid { get; } = new Guid("63eb4a9b-5148-4a11-8240-36be3d2aaa67");
        static AIBombingPlaneCard()
        {
            _locFile = Loc.GetFile("AI_Cards_BombingPlane");
        }

        protected override void UpdateAdjuster()
        {
            // Water-relative altitude plus a 10 terrain prediction time, the same settings as the
            // hover bombing card.
            Node.Master.Pack.Adjustments.AltReferenceType.Us = SeltaVel.Ai.Modules.Adjustment.AltRefType.ConstantOffsetFromWater;
            Node.Master.Pack.Adjustments.TerrainPredictionTime.Us = 10f;
        }

        protected override BehaviourBombingRun MakeBehaviour()
        {
            BehaviourBombingRun behaviour = new BehaviourBombingRun();
            // The same icon Guid as the hover bombing card, so both bombing cards share an icon.
            behaviour.IconGuid.AlterDefault(new Guid("d46264ae-b810-4cde-be25-33cd8deba841"));
            behaviour.PreferredAltitude.AlterDefault(200f);
            return behaviour;
        }
        protected override ManoeuvreAirplane MakeManoeuvre()
        {
            ManoeuvreAirplane manoeuvre = new ManoeuvreAirplane();
            // The only tuning on the manoeuvre: the default pitch used for altitude changes
            // becomes 15.
            manoeuvre.PitchForAltitude.AlterDefault(15f);
            return manoeuvre;
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            // The description notes circling waypoints, where the hover version follows them.
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Bombing run airplane card", true), _locFile.Get("SpecialDescription", "Performs bombing runs on the target. Circles around waypoints when no enemies are around.", true));
        }
    }
}
