/*
 * Network request to begin, end, end early or cancel a battle.
 */
namespace SeltaVel.Ftd.Multiplayer.NetworkCommunication
{
    public enum BattleStateChangeRequestType
    {
        BeginBattle,

        EndBattle,

        EndBattleEarly,

        CancelBattle
    }
}
