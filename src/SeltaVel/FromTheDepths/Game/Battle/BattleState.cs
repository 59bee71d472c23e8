/*
 * Battle phases: no battle, preparing forces, then fighting.
 */
namespace SeltaVel.FromTheDepths.Game.Battle
{
    public enum BattleState
    {
        Idle,
        Preparing,
        Battling
    }
}
