/*
 * Stages of a sticky flare: locked transit, free falling and on target.
 */
namespace SeltaVel.Ftd.Missiles.Components
{
    public enum StickyFlareState
    {
        LockedTransit,
        FreeFalling,
        OnTarget
    }
}
