/*
 * Contract for a fleet in battle that joins four fleet interfaces with a name, battle forces, a
 * FactionObjectId and a Circ. GetJob returns its job as an untyped object.
 */
using System.Collections.Generic;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Id;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public interface IBattleFleet : IOffscreenBattleFleet, ICommonFleet, IBlockadeFleet, IBlockadingFleet
    {
        string Name { get; }

        IEnumerable<IBattleForce> BattleForces { get; }

        FactionObjectId Id { get; }

        Circ Circle { get; }

        string GetNameWithStatus();

        object GetJob();
    }
}
