/*
 * Adds fleets from the full set into the list of combat fleets that is passed in.
 */
using System.Collections.Generic;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FleetAddition
{
    public interface IFleetAdder
    {
        void Add(IEnumerable<IBattleFleet> allFleets, List<IBattleFleet> allCombatFleets);
    }
}
