/*
 * Outcome of a projectile cast: nothing, water skim, ricochet or deactivate.
 */
namespace SeltaVel.Ftd.Game.Pools
{
    public enum ProjectileUpdateType
    {
        Nothing,
        WaterSkim,
        Ricochet,
        Deactivate,
    }
}
