/*
 * Finds possible battles among all fleets and player fleets and fills the given container. It uses
 * a callback that says whether two faction ids are at war.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.BattleFinders
{
    public interface IBattleFinder
    {
        void FindPossibleBattles( Func<ObjectId, ObjectId, bool> fnAtWar, BattleStartContainer container, IEnumerable<IBattleFleet> allFleets, IEnumerable<IBattleFleet> playerFleets );
    }
}
