/*
 * Wraps a filtered view of the knowledge guide's segments for a chooser, using a segment
 * predicate, a bypass action and a destination name from the caller. Confirming a segment switches
 * to the main menu and records it as the current segment. Skipping runs the bypass action at most
 * once.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Modes;
    using Ftd.Modes.Changing;
    using PlayerProfiles;

    public class Essentials
    {
        private readonly Action _onByPass;
        public readonly string NameOfContentWeAreGoingTo;

        private bool _calledOnce = false;

        public readonly IEnumerable<KnowledgeSegment> Segments;

        public Essentials(Action onByPass, Func<KnowledgeSegment, bool> fnSegmentSelect, string nameOfContentWeAreGoingTo)
        {
            // Runs before Segments is built and passes every segment, not only the selected ones.
            ProfileManager.Instance.GetModule<MKnowledgeCompletion>().SetCompletion(KnowledgeGuide.Instance.AllSegments);

            _onByPass = onByPass;
            NameOfContentWeAreGoingTo = nameOfContentWeAreGoingTo;
            // This is a deferred LINQ query, so the predicate runs again on each enumeration, such
            // as each HasAnything call.
            Segments = KnowledgeGuide.Instance.AllSegments.Where(fnSegmentSelect);
        }

        public void Confirmed(KnowledgeSegment selected)
        {
            // The mode change is started with ImmediateChange, and only then is the chosen segment
            // stored.
            ModeChanger.Instance.InitiateChangeSequence(new MainMenuChangeSequence(), new BasicOptions { ImmediateChange = true });

            KnowledgeProgression.SetSegment(selected);
        }

        public void PlayerWantsToSkip()
        {
            // Guards against repeated skip requests, so _onByPass fires at most once per instance.
            if (_calledOnce)
            {
                return;
            }

            _calledOnce = true;

            _onByPass();
        }

        public bool HasAnything()
        {
            // Returns false when no segment matches the predicate, or when every matching segment
            // is completed.
            return Segments.Any(t => !t.SegmentCompleted);
        }
    }
}
