/*
 * Holds one learning segment: its identity, display text, priority, source and optional callbacks,
 * plus a button caption built once from the source at construction.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public class KnowledgeSegment : IKnowledge
    {
        public Guid Guid { get; set; }

        public bool SegmentCompleted { get; set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public KnowledgeType Type { get; set; } = KnowledgeType.None;

        public int Version { get; set; }
        
        public Priority Priority = Priority.Misc;

        public KnowledgeSource Source = KnowledgeSource.Interactive_Tutorial_Scene;

        /// <summary>
        /// The three callbacks stay null unless whoever builds the segment assigns them.
        /// </summary>
        public Action<SegmentStartCode> FnToStart = null;

        public Func<DoneStrength> FnTrueWhenEnded = null;

        public Func<bool> FnTrueWhenCompleted = null;

        public KnowledgeSegment(Guid guid, string name, string description, KnowledgeSource source)
        {
            this.Guid = guid;
            this.Name = name;
            this.Description = description;
            this.Source = source;
            // Formats the localized caption with the source name, with underscores turned into
            // spaces, so Interactive_Tutorial_Scene becomes "Interactive Tutorial Scene".
            // ButtonString has no setter, so changing Source later leaves the caption unchanged.
            this.ButtonString = KnowledgeSegment._locFile.Format("Button_Minutes", "It's a <b>{0}</b>.", new object[]
            {
                this.Source.ToString().Replace("_", " ")
            });
        }

        public string ButtonString { get; }

        public static ILocFile _locFile;

        /// <summary>
        /// Runs before any instance constructor, so _locFile is already set when the caption is
        /// formatted.
        /// </summary>
        static KnowledgeSegment()
        {
            KnowledgeSegment._locFile = Loc.GetFile("KnowledgeBase_KnowledgeSegment");
        }
    }
}
