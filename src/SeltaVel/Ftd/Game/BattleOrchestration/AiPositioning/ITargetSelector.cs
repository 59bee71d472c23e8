/*
 * Selects targets from positioning data and returns nothing.
 */
namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public interface ITargetSelector
    {
        void Run( PositioningData data );
    }
}
