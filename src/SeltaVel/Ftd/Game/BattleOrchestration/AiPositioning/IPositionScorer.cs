/*
 * Sets a baseline from positioning data and a probe, then scores individual units with the same
 * inputs.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public interface IPositionScorer
    {
        void SetBaseline( PositioningData data, IAltitudeProbe probe );

        Score ScoreUnit( ToPosition unit, PositioningData data, IAltitudeProbe probe );
    }
}
