/*
 * Builds one shared catalogue of knowledge segments on first use. The private constructor opens
 * the built-in planet file and runs the main builder and then the misc builder against the new
 * guide. The guide takes segments through its explicit IKnowledgeGuideBuild methods: main segments
 * go into both lists, and misc segments go only into AllSegments.
 */
using System.Collections.Generic;
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public class KnowledgeGuide : IKnowledgeGuideBuild
    {
        public static KnowledgeGuide Instance
        {
            // Creates the guide on first access and caches it in _instance, so every later access
            // returns that same object.
            get {
                KnowledgeGuide result;
                if ((result = KnowledgeGuide._instance) == null)
                {
                    result = (KnowledgeGuide._instance = new KnowledgeGuide());
                }
                return result;
            }
        }

        private KnowledgeGuide()
        {
            Assets.Scripts.Persistence.PlanetFile builtInPlanetFolder = Assets.Scripts.Persistence.GameFolders.GetBuiltInPlanetFolder().GetFile("Neter.planet", false);
            new MainBuilder(builtInPlanetFolder).Build(this);
            new MiscBuilder(builtInPlanetFolder).Build(this);
        }

        /// <summary>
        /// Implemented explicitly, so this method and AddMain can only be called through an
        /// IKnowledgeGuideBuild reference. Null segments are ignored.
        /// </summary>
        void IKnowledgeGuideBuild.AddMisc(KnowledgeSegment segment)
        {
            if (segment == null)
            {
                return;
            }
            segment.Priority = Priority.Misc;
            this.AllSegments.Add(segment);
        }

        void IKnowledgeGuideBuild.AddMain(KnowledgeSegment segment, bool essential)
        {
            if (segment == null)
            {
                return;
            }
            segment.Priority = (!essential) ? Priority.Optional_Main : Priority.Essential;
            this.AllSegments.Add(segment);
            // Nothing checks for duplicates, so a segment added twice appears twice in both lists.
            this.MainSegments.Add(segment);
        }

        public List<KnowledgeSegment> MainSegments = new List<KnowledgeSegment>();

        public List<KnowledgeSegment> AllSegments = new List<KnowledgeSegment>();

        private static KnowledgeGuide _instance = null;
    }
}
