/*
 * Defines a stock AI card that pairs a circle-at-distance behaviour with a hover manoeuvre. The
 * shared base class creates each package once, tagging it with the fixed Guids below. It then
 * applies the water-relative altitude settings from UpdateAdjuster. Apart from the behaviour type,
 * its icon and its text, the setup matches the hover bombing card.
 */
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

namespace IxleMex.StockAIs
{
    public class AICirclingHoverCard : AISimpleCard<BehaviourCircleAtDistance, ManoeuvreHover>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// These Guids let the base class find packages created earlier for this card, so reflowing
        /// does not create duplicates.
        /// </summary>
        public override Guid BehaviourGuid { get; } = new Guid("caf67aba-043f-4fa8-8d05-d35ceb1b6244");
        public override Guid ManeouvreGuid { get; } = new Guid("2ba24943-34b8-47c0-98bd-007398dba10c");
        static AICirclingHoverCard()
        {
            _locFile = Loc.GetFile("AI_Cards_CirclingHover");
        }

        protected override void UpdateAdjuster()
        {
            // Runs only when the base class has just created a package; later flows leave any
            // user-edited adjustments alone.
            Node.Master.Pack.Adjustments.AltReferenceType.Us = SeltaVel.Ai.Modules.Adjustment.AltRefType.ConstantOffsetFromWater;
            Node.Master.Pack.Adjustments.TerrainPredictionTime.Us = 10f;
        }

        protected override BehaviourCircleAtDistance MakeBehaviour()
        {
            BehaviourCircleAtDistance behaviour = new BehaviourCircleAtDistance();
            // This circling icon Guid is shared by the circling plane, ship and tank cards.
            behaviour.IconGuid.AlterDefault(new Guid("cbbc8d37-a1ce-4472-b14f-e934fc96782f"));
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
            base.AppendToolTip(tip);
            // The description text matches the ship and tank cards; only the name differs.
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Circling hovercraft card", true), _locFile.Get("SpecialDescription", "Circles around the enemy. Follows waypoints when no enemies are around.", true));
        }
    }
}
