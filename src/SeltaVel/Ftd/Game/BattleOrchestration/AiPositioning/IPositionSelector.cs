/*
 * Selects positions using a scorer and an altitude probe, and reports activity flags.
 */
namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public interface IPositionSelector
    {
        Activity Run( PositioningData data, IPositionScorer scorer, IAltitudeProbe altitudeProbe );
    }
}
