/*
 * Holds the knowledge-guide state that the completion dialog reads and writes, starting at
 * NotInUse.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public class CompletionStub
    {
        public KnowledgeGuideState CurrentState = KnowledgeGuideState.NotInUse;
    }
}
