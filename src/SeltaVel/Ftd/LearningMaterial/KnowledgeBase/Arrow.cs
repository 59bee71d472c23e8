/*
 * Which arrow to show: none, right, left or down.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public enum Arrow
    {
        None,
        Right,
        Left,
        Down
    }
}
