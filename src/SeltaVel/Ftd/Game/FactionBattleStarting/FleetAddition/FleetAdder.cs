/*
 * Pulls non-player fleets into a battle that is being set up, based on proximity. Add first adds
 * fleets within ProximityToEnemy of any combat fleet they are at war with. It then adds fleets
 * within ProximityToFriendly of a combat fleet of their own faction, a distance widened to
 * ProximityToCoworker when the fleet shares a job object with an AI combat fleet. Both passes
 * measure against the allCombatFleets list that was passed in, using 3D distances.
 */
using System;
using System.Collections.Generic;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FleetAddition
{
    public class FleetAdder : IFleetAdder
    {
        private readonly Action<IBattleFleet> _funcAddToBattle;
        private readonly Func<ObjectId, ObjectId, bool> _funcIsAtWar;

        public FleetAdder(Action<IBattleFleet> funcAddToBattle, Func<ObjectId, ObjectId, bool> funcIsAtWar)
        {
            _funcAddToBattle = funcAddToBattle;
            _funcIsAtWar = funcIsAtWar;
        }

        public void Add(IEnumerable<IBattleFleet> allFleets, List<IBattleFleet> allCombatFleets)
        {
            AddThoseNearPlayer(allFleets, allCombatFleets);
            AddThoseNearAiFleetsOrWithSameObjective(allFleets, allCombatFleets);
        } 

        private void AddThoseNearAiFleetsOrWithSameObjective(IEnumerable<IBattleFleet> allFleets, List<IBattleFleet> allCombatFleets)
        {
            HashSet<object> involvedJobs = GatherAllInvolvedJobs(allCombatFleets);
            foreach (var fleet in allFleets)
            {
                // Player fleets and fleets already in combat are never added by this pass.
                if (fleet.IsAPlayerTeam || allCombatFleets.Contains(fleet)) continue;
                
                bool fleetInvolvedInJobbedStrike = false;
                var fleetObj = fleet.GetJob();
                if (fleetObj != null)
                {
                    if (involvedJobs.Contains(fleetObj))
                    {
                        fleetInvolvedInJobbedStrike = true;
                    }
                }
                // Both ranges come from the blockade start distance. For example, with a start
                // distance of 1000, a fleet sharing a job joins within 1000 and any other fleet
                // within 500.
                float proximity = fleetInvolvedInJobbedStrike ? ProximityToCoworker : ProximityToFriendly;
                    
                foreach (var fleetAlreadyAdded in allCombatFleets)
                {
                    // Only combat fleets of the same faction count here, and the distance limit
                    // includes its end point.
                    if (fleetAlreadyAdded.FactionId != fleet.FactionId) continue;
                    if (!(Vector3.Distance(fleetAlreadyAdded.CurrentPosition, fleet.CurrentPosition) <= proximity)) continue;
                    _funcAddToBattle(fleet);
                    // The break stops a fleet from being added more than once in this pass.
                    break;
                }
            }
        }

        public float ProximityToCoworker { get { return CampaignConstants.blockadeStartDistance; } }

        public float ProximityToFriendly { get { return CampaignConstants.blockadeStartDistance * 0.5f; } }

        public float ProximityToEnemy { get { return CampaignConstants.blockadeStartDistance * 2; } }

        /// <summary>
        /// Jobs in this use pointer comparison so member ordering is irrelevant
        /// </summary>
        /// <param name="allCombatFleets"></param>
        /// <returns></returns>
        private HashSet<object> GatherAllInvolvedJobs(List<IBattleFleet> allCombatFleets)
        {
            // Jobs of player fleets are left out, so only AI jobs widen the joining range.
            HashSet<object> involvedJobs = new HashSet<object>();
            foreach (var fleet in allCombatFleets)
            {
                if (fleet.IsAPlayerTeam) continue;
                var jobObj = fleet.GetJob();
                if (jobObj != null)
                {
                    involvedJobs.Add(jobObj);
                }
            }

            return involvedJobs;
        }


        /// <summary>
        ///     Add fleets to battle
        /// </summary>
        /// <param name="allFleets"></param>
        private void AddThoseNearPlayer(IEnumerable<IBattleFleet> allFleets, List<IBattleFleet> allCombatFleets)
        {
            foreach (var fleet in allFleets)
            {
                if (fleet.IsAPlayerTeam || allCombatFleets.Contains(fleet)) continue;
                
                //Check that it is not already in battle before adding it to any to avoid adding a fleet twice
                //Also check whether it is at war with the other

                //Only add to the battle if within a particular range to prevent massive battles

                foreach (var fl2 in allCombatFleets)
                {
                    // A fleet joins if any combat fleet it is at war with is strictly closer than
                    // twice the blockade start distance. This is a full 3D distance, unlike the
                    // horizontal one BlockadeManager uses.
                    if (!_funcIsAtWar(fl2.FactionId, fleet.FactionId) || !(Vector3.Distance(fl2.CurrentPosition, fleet.CurrentPosition) < ProximityToEnemy)) continue;
                    _funcAddToBattle(fleet);
                    AdvLogger.LogInfo(fleet.Name + " added to battle by the AI");
                    // The break keeps each fleet to one add and one log line in this pass.
                    break;
                }
            }
        }
    }
}
