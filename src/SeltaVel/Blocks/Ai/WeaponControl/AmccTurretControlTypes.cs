/*
 * Two turret control choices: only one, or the full stack.
 */
namespace SeltaVel.Blocks.Ai.WeaponControl
{
    public enum AmccTurretControlTypes
    {
        OnlyOne,
        FullStack
    }
}
