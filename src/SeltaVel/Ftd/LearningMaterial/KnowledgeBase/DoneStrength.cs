/*
 * How done a knowledge item is: not done, done or tired.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public enum DoneStrength
    {
        NotDone,
        Done,
        Tired
    }
}
