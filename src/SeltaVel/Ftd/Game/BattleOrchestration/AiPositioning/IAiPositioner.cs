/*
 * Declares an AI positioning step over positioning data that reports, through the flags below,
 * whether any units moved.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public interface IAiPositioner
    {
        Activity Run(PositioningData forceManager);
    }

    [Flags]
    public enum Activity
    {
        None = 0,
        UnitsMoved = 1,
    }
}
