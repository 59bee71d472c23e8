/*
 * How a missile's ballast works: none, depth, or a ballast modifier.
 */
namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public enum BallastMode
    {
        None,
        Depth,
        BallastModifier,
    }
}
