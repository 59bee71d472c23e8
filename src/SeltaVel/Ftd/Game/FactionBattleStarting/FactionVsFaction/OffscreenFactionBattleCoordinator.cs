/*
 * Holds the active offscreen battles and passes each call on to all of them: starting battles,
 * adding nearby fleets, running a tick, removing deleted fleets and ending battles that report
 * they are over, and drawing target lines. It can also report whether a fleet is already in any
 * battle and strip such fleets from a caller's list. Every battle it creates shares the at-war
 * test and the kill callback given here.
 */
using System;
using System.Collections.Generic;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction
{
    public class OffscreenFactionBattleCoordinator
    {
        private readonly List<OffscreenFactionBattle> _battles = new List<OffscreenFactionBattle>();
        private readonly Func<Core.Id.ObjectId, Core.Id.ObjectId, bool> _isAtWar;
        private readonly Action<IOffscreenBattleForce> _onKilled;

        public IEnumerable<OffscreenFactionBattle> Battles => _battles;

        public bool HasBattles => _battles.Count > 0;

        public int BattleCount => _battles.Count;

        public OffscreenFactionBattleCoordinator(Func<Core.Id.ObjectId, Core.Id.ObjectId, bool> isAtWar,
            Action<IOffscreenBattleForce> onKilled)
        {
            _isAtWar = isAtWar;
            _onKilled = onKilled;
        }

        public void BeginBattle(IOffscreenBattleFleet attacker, IOffscreenBattleFleet defender)
        {
            // If either side is null, no battle is started and nothing is thrown.
            if (attacker != null && defender != null)
            {
                if (attacker == defender)
                {
                    throw new Exception("The attacker should not also be the defender");
                }

                _battles.Add(new OffscreenFactionBattle(attacker, defender, _isAtWar,_onKilled));
            }
        }

        /// <summary>
        /// Modifies the caller's list, removing every fleet already in some battle.
        /// </summary>
        public void SanitiseList(List<IOffscreenBattleFleet> fleets)
        {
            for (var i = _battles.Count - 1; i >= 0; i--)
            {
                for (var j = _battles[i].FleetsInvolved.Count - 1; j >= 0; j--)
                {
                    var fleet = _battles[i].FleetsInvolved[j];
                    fleets.Remove(fleet);
                }
            }
        }

        public bool InvolvedInBattle(IOffscreenBattleFleet battleFleet)
        {
            for (var i = _battles.Count - 1; i >= 0; i--)
            {
                for (var j = _battles[i].FleetsInvolved.Count - 1; j >= 0; j--)
                {
                    var fleet = _battles[i].FleetsInvolved[j];
                    if (fleet == battleFleet)
                    {
                        return true; 
                    }
                }
            }
            return false;
        }

        public void EndBattles()
        {
            // Both loops run backwards so removing fleets or battles does not skip entries.
            for (var i = _battles.Count - 1; i >= 0; i--)
            {
                for (var j = _battles[i].FleetsInvolved.Count - 1; j >= 0; j--)
                {
                    var fleet = _battles[i].FleetsInvolved[j];
                    // Only deleted fleets are removed. A battle is dropped only when RemoveFleet
                    // reports it is over.
                    if (fleet.Deleted)
                    {
                        if(_battles[i].RemoveFleet(fleet))
                        {
                            _battles.RemoveAt(i);
                            // After RemoveAt, index i no longer refers to this battle, so its
                            // fleet loop must stop.
                            break;
                        }
                    }
                }
            }
        }

        public void AddFleetsToBattles(IEnumerable<IOffscreenBattleFleet> aiFleets)
        {
            for (var i = 0; i < _battles.Count; i++)
            {
                // Each battle checks only its own fleets for duplicates, so one fleet can join
                // more than one battle in the same call.
                _battles[i].ConsiderFleets(aiFleets);
            }
        }

        public void RunBattles(float dt)
        {
            for (var i = 0; i < _battles.Count; i++)
            {
                _battles[i].RunBattle(dt);
            }
        }

        public void Reset()
        {
            // Each battle is reset before the list is cleared, so cached targets and fleet lists
            // are emptied too.
            foreach (var battle in _battles) battle.Reset();
            _battles.Clear();
        }
        public void VisualiseFights()
        {
            foreach (var battle in _battles)
            {
                battle.Visualise();
            }
        }
    }
}
