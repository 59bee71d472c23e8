/*
 * Defines a stock AI card that pairs a circle-at-distance behaviour with an airplane manoeuvre.
 * The base class looks up both packages by the fixed Guids and creates only those that are
 * missing. After any creation it applies this card's adjustments. The manoeuvre gets a default
 * pitch for altitude changes of 15, as on the bombing plane card.
 */
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;

namespace IxleMex.StockAIs
{
    public class AICirclingPlaneCard : AISimpleCard<BehaviourCircleAtDistance, ManoeuvreAirplane>
    {
        public static ILocFile _locFile;

        /// <summary>
        /// The behaviour and manoeuvre Guids must differ from the other cards', or two cards on one
        /// master would claim the same packages.
        /// </summary>
        public override Guid BehaviourGuid { get; } = new Guid("887a800f-4081-4e33-8c48-d167b18eba78");
        public override Guid ManeouvreGuid { get; } = new Guid("d0fa8f01-9a0e-407d-8953-9452962bebea");
        static AICirclingPlaneCard()
        {
            _locFile = Loc.GetFile("AI_Cards_CirclingPlane");
        }

        protected override void UpdateAdjuster()
        {
            // The adjustments match the other airborne cards: altitude is a constant offset from
            // water, with a 10 terrain prediction time.
            Node.Master.Pack.Adjustments.AltReferenceType.Us = SeltaVel.Ai.Modules.Adjustment.AltRefType.ConstantOffsetFromWater;
            Node.Master.Pack.Adjustments.TerrainPredictionTime.Us = 10f;
        }

        protected override BehaviourCircleAtDistance MakeBehaviour()
        {
            BehaviourCircleAtDistance behaviour = new BehaviourCircleAtDistance();
            behaviour.IconGuid.AlterDefault(new Guid("cbbc8d37-a1ce-4472-b14f-e934fc96782f"));
            // Default preferred altitude is 200, measured from water because of the reference type
            // set above.
            behaviour.PreferredAltitude.AlterDefault(200f);
            return behaviour;
        }
        protected override ManoeuvreAirplane MakeManoeuvre()
        {
            ManoeuvreAirplane manoeuvre = new ManoeuvreAirplane();
            // The 15 pitch default is the only difference from the hover circling card besides the
            // Guids and text.
            manoeuvre.PitchForAltitude.AlterDefault(15f);
            return manoeuvre;
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            // The description says it circles waypoints when idle, like the bombing plane card.
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Circling airplane card", true), _locFile.Get("SpecialDescription", "Circles around the enemy. Circles around waypoints when no enemies are around.", true));
        }
    }
}
