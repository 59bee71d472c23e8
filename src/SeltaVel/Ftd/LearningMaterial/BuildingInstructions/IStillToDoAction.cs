/*
 * A pending guide action with text, an optional marker position and a voice-over, plus DoItForMe
 * alongside a CanDoIt check.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public interface IStillToDoAction
    {
        string Text { get; }

        Vector3i? MarkerPosition { get; }

        void DoItForMe();

        bool CanDoIt();

        VoiceOver VoiceOver { get; }
    }
}
