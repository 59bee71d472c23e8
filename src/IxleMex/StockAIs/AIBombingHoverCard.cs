/*
 * Defines a stock AI card that pairs a bombing-run behaviour with a hover manoeuvre. The generic
 * base class calls MakeBehaviour and MakeManoeuvre only when no package with the matching fixed
 * Guid already exists on the master. When either package was created, it then calls
 * UpdateAdjuster. The tooltip adds a localised name and description after the base text.
 */
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

namespace IxleMex.StockAIs
{
    public class AIBombingHoverCard : AISimpleCard<BehaviourBombingRun, ManoeuvreHover>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// These Guids are how the base class finds this card's existing packages and removes them
        /// later; changing them stops existing packages from being matched.
        /// </summary>
        public override Guid BehaviourGuid { get; } = new Guid("4ad21d32-93ae-48b4-a20c-37f0b6ea7e6e");
        public override Guid ManeouvreGuid { get; } = new Guid("63c2b7c8-d771-447f-aa7d-79192359887b");
        static AIBombingHoverCard()
        {
            _locFile = Loc.GetFile("AI_Cards_BombingHover");
        }

        protected override void UpdateAdjuster()
        {
            // Altitude is measured as a constant offset from water, so the 200 preferred altitude
            // below is relative to the water level.
            Node.Master.Pack.Adjustments.AltReferenceType.Us = SeltaVel.Ai.Modules.Adjustment.AltRefType.ConstantOffsetFromWater;
            Node.Master.Pack.Adjustments.TerrainPredictionTime.Us = 10f;
        }

        protected override BehaviourBombingRun MakeBehaviour()
        {
            BehaviourBombingRun behaviour = new BehaviourBombingRun();
            behaviour.IconGuid.AlterDefault(new Guid("d46264ae-b810-4cde-be25-33cd8deba841"));
            behaviour.PreferredAltitude.AlterDefault(200f);
            return behaviour;
        }
        protected override ManoeuvreHover MakeManoeuvre()
        {
            ManoeuvreHover manoeuvre = new ManoeuvreHover();
            return manoeuvre;
        }

        protected override void AppendToolTip(ProTip tip)
        {
            // The base tooltip is added first; the special name and description follow, with
            // English fallbacks if the localisation file lacks the keys.
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Bombing run hovercraft card", true), _locFile.Get("SpecialDescription", "Performs bombing runs on the target. Follows waypoints when no enemies are around.", true));
        }
    }
}
