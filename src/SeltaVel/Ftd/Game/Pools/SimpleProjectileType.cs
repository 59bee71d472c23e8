/*
 * Kinds of simple projectile, from large and small cannon through shotgun and burst to
 * AdvCannonSmall.
 */
namespace SeltaVel.Ftd.Game.Pools
{
    public enum SimpleProjectileType
    {
        LargeCannon,
        SmallCannon,
        Smg,
        Autocannon,
        CustomShell,
        CustomCannonBall,
        Bullet,
        Shotgun,
        Burst,
        AdvCannonSmall
    }
}
