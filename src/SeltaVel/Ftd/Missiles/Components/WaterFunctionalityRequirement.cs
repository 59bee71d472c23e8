/*
 * Where a missile component works: above water, below it or both.
 */
namespace SeltaVel.Ftd.Missiles.Components
{
    public enum WaterFunctionalityRequirement
    {
        Above,
        Below,
        Both
    }
}
