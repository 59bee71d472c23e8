/*
 * Chooses and remembers one target per attacking force. A cached target is returned until it is
 * deleted. Then the force with the highest combined offensive metric among live forces of factions
 * at war with the attacker is chosen and cached.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction.TargetManagers
{
    public class TargetManager
    {
        private readonly Func<ObjectId, ObjectId, bool> _isAtWar;
        private readonly Dictionary<IOffscreenBattleForce, IOffscreenBattleForce> _attackerTargetDictionary = new Dictionary<IOffscreenBattleForce, IOffscreenBattleForce>();

        public TargetManager(Func<ObjectId, ObjectId, bool> isAtWar)
        {
            _isAtWar = isAtWar;
        }

        public IOffscreenBattleForce GetTarget(IOffscreenBattleForce findMeATarget, List<IOffscreenBattleFleet> fleetsInvolved)
        {
            // A cached, undeleted target is returned without searching.
            if (_attackerTargetDictionary.TryGetValue(findMeATarget, out var currentAttackedRecord))
            {
                if (currentAttackedRecord.Deleted)
                {
                    _attackerTargetDictionary.Remove(findMeATarget);
                    currentAttackedRecord = null;
                }
                else
                {
                    return currentAttackedRecord;
                }
            }

            float curMetric;
            IOffscreenBattleForce choosenTarget = null;
            var biggestMetric = -1f;
            foreach (var fleet in fleetsInvolved)
            {
                // Fleets whose faction is not at war with the attacker's faction are skipped
                // whole.
                if (!_isAtWar(findMeATarget.FactionId, fleet.FactionId))
                    continue;
                
                foreach (var force in fleet.OffscreenBattleForces)
                {
                    if (force.Deleted)
                        continue;

                    curMetric = force.GetOffensiveStrengthMetrics().Both;
                    // A strictly greater metric is needed, so ties keep the first force found, and
                    // a negative or NaN metric is never chosen. Since the running best starts at
                    // -1, a metric of 0 can win. For example, metrics 3, 5, 5 pick the first 5.
                    if (!(curMetric > biggestMetric) || !(curMetric >= 0.0f))
                        continue;
                    biggestMetric = curMetric;
                    choosenTarget = force;
                }
            }

            // A null result is not cached, so the search repeats on the next call.
            if (choosenTarget != null)
            {
                // The key is absent here, since a cached entry was either returned or removed
                // above.
                _attackerTargetDictionary.Add(
                    findMeATarget,
                    choosenTarget);
            }

            return choosenTarget;
        }

        public void Reset()
        {
            // Clears every cached target, so the next GetTarget call for each force searches
            // again.
            _attackerTargetDictionary.Clear();
        }
    }
}
