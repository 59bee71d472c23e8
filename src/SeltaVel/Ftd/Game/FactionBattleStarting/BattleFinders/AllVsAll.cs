/*
 * Reports a battle start for each non-player fleet that is blockaded, pairing it with the fleet
 * blockading it.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.BattleFinders
{
    public class AllVsAll : IBattleFinder
    {
        public void FindPossibleBattles(Func<ObjectId, ObjectId, bool> fnAtWar,
            BattleStartContainer container,
            IEnumerable<IBattleFleet> allFleets,
            IEnumerable<IBattleFleet> playerFleets)
        {
            foreach (var fleet in allFleets)
            {
                if (fleet.IsAPlayerTeam)
                {
                    continue;
                }

                if (fleet.BlockadeInfo.IsBlockaded)
                {
                    // The blockader is converted with as, so null is passed when it is not an
                    // IBattleFleet.
                    container.StartFound(fleet, fleet.BlockadeInfo.FleetBlockadedBy as IBattleFleet);
                }
            }
        }
    }
}
