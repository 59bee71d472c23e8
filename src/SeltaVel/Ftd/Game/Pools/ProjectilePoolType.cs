/*
 * Which pool a projectile belongs to: Simple, Cram, Aps or Fragment.
 */
namespace SeltaVel.Ftd.Game.Pools
{
    public enum ProjectilePoolType
    {
        Simple,
        Cram,
        Aps,
        Fragment,
    }
}
