/*
 * Runs positioning across a list of battle forces and can be reset.
 */
using System.Collections.Generic;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public interface IAiPositionerManager
    {
        void Run( List<BattleForce> teams );

        void Reset();
    }
}
