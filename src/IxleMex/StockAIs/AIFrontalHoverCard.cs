/*
 * Defines a stock AI card that pairs a point-and-maintain-distance behaviour with a hover
 * manoeuvre. The base class looks the packages up by the fixed Guids and creates any that are
 * missing. After a creation it applies water-relative altitude settings and switches the master to
 * automatic. This is the only card shown that uses this behaviour type.
 */
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

namespace IxleMex.StockAIs
{
    public class AIFrontalHoverCard : AISimpleCard<BehaviourPointAndMaintainDistance, ManoeuvreHover>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// The base class uses these Guids to find and remove this card's packages, so each must be
        /// unique among the cards.
        /// </summary>
        public override Guid BehaviourGuid { get; } = new Guid("decbe288-a784-4def-a3d2-c4201bc8c6a7");
        public override Guid ManeouvreGuid { get; } = new Guid("52b2b7c8-d771-447f-aa7d-79192359887b");
        static AIFrontalHoverCard()
        {
            _locFile = Loc.GetFile("AI_Cards_FrontalHover");
        }

        protected override void UpdateAdjuster()
        {
            // The same water-relative altitude and 10 terrain prediction time as the other hover
            // cards that fly at 200.
            Node.Master.Pack.Adjustments.AltReferenceType.Us = SeltaVel.Ai.Modules.Adjustment.AltRefType.ConstantOffsetFromWater;
            Node.Master.Pack.Adjustments.TerrainPredictionTime.Us = 10f;
        }

        protected override BehaviourPointAndMaintainDistance MakeBehaviour()
        {
            BehaviourPointAndMaintainDistance behaviour = new BehaviourPointAndMaintainDistance();
            // This icon Guid is used only by this card.
            behaviour.IconGuid.AlterDefault(new Guid("fd64c611-ee36-4f6f-b92c-d1bfd86e424f"));
            behaviour.PreferredAltitude.AlterDefault(200f);
            return behaviour;
        }

        protected override ManoeuvreHover MakeManoeuvre()
        {
            // The manoeuvre is left at its defaults, with no AlterDefault calls.
            return new ManoeuvreHover();
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            // The description names its pointing behaviour, while the idle waypoint text matches
            // the other hover cards.
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Frontal hovercraft card", true), _locFile.Get("SpecialDescription", "Maintains distance, points at enemy. Follows waypoints when no enemies are around.", true));
        }
    }
}
