/*
 * Whether a knowledge segment starts fresh or is already done.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public enum SegmentStartCode
    {
        Fresh,
        AlreadyDone
    }
}
