/*
 * Adds knowledge segments to the misc list or to the main list, optionally marked essential.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public interface IKnowledgeGuideBuild
    {
        void AddMisc(KnowledgeSegment segment);

        void AddMain( KnowledgeSegment segment, bool essential = false );
    }
}
