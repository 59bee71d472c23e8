/*
 * Result of a damage pool step: done, or too many on debris.
 */
namespace SeltaVel.Ftd.Game.Pools
{
    public enum DamagePoolReturnCode
    {
        Done,
        TooManyOnDebris
    }
}
