/*
 * State of the knowledge guide: not in use, primed, done or tired.
 */
namespace SeltaVel.Ftd.LearningMaterial
{
    public enum KnowledgeGuideState
    {
        NotInUse,
        Primed,
        Done,
        Tired
    }
}
