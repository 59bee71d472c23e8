/*
 * Whether a target priority applies regardless, or only when it is higher or the same.
 */
namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public enum MissileTargetPriorityUse
    {
        ApplyRegardless,
        ApplyIfHigherOrSamePriority
    }
}
