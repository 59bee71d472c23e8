/*
 * Runs a simplified battle between fleets. On each tick, every live force gets a target from a
 * shared TargetManager and damages it through ExtraDamageMethod. A target whose repair state,
 * including extra damage, falls below 0.6 is passed to the onKilled callback. The battle tracks
 * its fleets and their factions. ConsiderFleets pulls in nearby fleets at war with any involved
 * faction. RemoveFleet rebuilds the faction set and ends the battle once no pair is at war. On the
 * server, each force's extra damage is synced after every tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction.DamageSimulations;
using SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction.TargetManagers;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.FromTheDepths.Game.Battle;
using UnityEngine;

namespace SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction
{
    public class OffscreenFactionBattle
    {
        /// <summary>
        /// Set once to the midpoint of the first two fleets and not moved as fleets join.
        /// </summary>
        public Vector3d UniverseBattleStartPosition;
        public bool StillOnGoing { get; private set; } = true;
        public List<IOffscreenBattleFleet> FleetsInvolved = new List<IOffscreenBattleFleet>();
        /// <summary>
        /// Kept in step with FleetsInvolved by AddInvolvedFleet and rebuilt from scratch in
        /// RemoveFleet.
        /// </summary>
        private readonly HashSet<ObjectId> _factionsInvolved = new HashSet<ObjectId>();
        private readonly Func<ObjectId, ObjectId, bool> _isAtWar;
        private readonly Action<IOffscreenBattleForce> _onKilled;
        private readonly TargetManager _targetManager;
        private readonly IBattleSimulation _battleSim = new ExtraDamageMethod();

        public OffscreenFactionBattle(IOffscreenBattleFleet attacker, IOffscreenBattleFleet defender,
            Func<ObjectId, ObjectId, bool> isAtWar,
            Action<IOffscreenBattleForce> onKilled)
        {
            AdvLogger.LogEvent(
                $"Offscreen battle started between {attacker.Name} and {defender.Name} who are {(attacker.UniversalPosition - defender.UniversalPosition).magnitude.ToLargeReadable()}m away from each other");

            _isAtWar = isAtWar;
            _onKilled = onKilled;
            // For example, fleets at (0,0,0) and (1000,0,0) give a start position of (500,0,0).
            UniverseBattleStartPosition = (attacker.UniversalPosition + defender.UniversalPosition) / 2;
            _targetManager = new TargetManager(isAtWar);
            AddInvolvedFleet(attacker);
            AddInvolvedFleet(defender);
        }

        public void AddInvolvedFleet(IOffscreenBattleFleet fleet)
        {
            // Guards against adding a fleet twice. The faction set is a HashSet, so several fleets
            // of one faction leave one entry.
            if (!FleetsInvolved.Contains(fleet))
            {
                FleetsInvolved.Add(fleet);
                _factionsInvolved.Add(fleet.FactionId);
            }
        }

        public void RunBattle(float timeStep)
        {
            // Every involved fleet attacks, so both sides deal damage in the same tick. Fleets
            // earlier in the list strike first.
            foreach (var attacker in FleetsInvolved)
            {
                foreach (var force in attacker.OffscreenBattleForces)
                {
                    if (force.Deleted)
                        continue;

                    // The target stays cached per force in the TargetManager until it is deleted.
                    var target = _targetManager.GetTarget(force, FleetsInvolved);
                    if (target == null)
                        continue;

                    _battleSim.SimulateAttack(force, target, timeStep);

                    // The kill is reported only where this is not a client.
                    if (target.StateOfRepairAccountingForExtraDamage < 0.6f)
                    {
                        if (!Core.Net.IsClient)
                        {
                            AdvLogger.LogEvent($"{force.Name} dealt killing blow to {target.Name}");
                            _onKilled(target);
                        }
                        continue;
                    }
                }
            }

            // Syncs every force's extra damage, including deleted ones, only after all attacks in
            // this tick.
            if (Core.Net.IsServer)
            {
                foreach (var fleet in FleetsInvolved)
                {
                    foreach (var force in fleet.OffscreenBattleForces)
                    {
                        FleetForceChangeSync.Instance.ForceExtraDamage(force as Force, force.ExtraDamage);
                    }
                }
            }
        }

        /// <summary>
        /// A candidate fleet joins if it is at war with any involved faction, is not already
        /// involved, and lies within twice blockadeStartDistance, measured horizontally, of an
        /// involved fleet from another faction.
        /// </summary>
        public void ConsiderFleets(IEnumerable<IOffscreenBattleFleet> aiFleets)
        {
            foreach (var fleet in aiFleets)
            {
                var isInWar = false;
                foreach (var id in _factionsInvolved)
                {
                    if (_isAtWar(id, fleet.FactionId))
                    {
                        isInWar = true;
                        break;
                    }
                }

                if (!isInWar)
                {
                    continue;
                }

                if (FleetsInvolved.Contains(fleet))
                    continue;

                foreach (var existingFleet in FleetsInvolved)
                {
                    // A fleet of the candidate's own faction cannot serve as the proximity anchor.
                    if (existingFleet.FactionId == fleet.FactionId)
                        continue;

                    var distance = (existingFleet.UniversalPosition - fleet.UniversalPosition).magnitudeNoY;
                    // The negated comparison also rejects a NaN distance. For example, with
                    // blockadeStartDistance 5000 the candidate must be within 10000, ignoring Y.
                    if (!(distance < CampaignConstants.blockadeStartDistance * 2))
                        continue;
                    
                    AddInvolvedFleet(fleet);
                    // Recomputed only for the log message.
                    var newDistance = (existingFleet.UniversalPosition - fleet.UniversalPosition).magnitudeNoY;
                    AdvLogger.LogEvent($"AI added {fleet.Name} to faction vs faction battle as distance to {existingFleet.Name} was {distance.ToLargeReadable()}m. Re-avaluation of distance is {newDistance.ToLargeReadable()}m.");
                    // Stops right after adding, since FleetsInvolved has just changed and its
                    // enumeration cannot continue.
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true when the battle has ended. The faction set is rebuilt from the remaining
        /// fleets before checking for war.
        /// </summary>
        public bool RemoveFleet(IOffscreenBattleFleet fleet)
        {
            FleetsInvolved.Remove(fleet);
            _factionsInvolved.Clear();

            foreach (var remainingFleet in FleetsInvolved)
            {
                _factionsInvolved.Add(remainingFleet.FactionId);
            }

            var anyAtWar = false;

            // Pairs include each faction with itself, so the result also depends on what isAtWar
            // returns for two equal ids.
            foreach (var a in _factionsInvolved)
            {
                if (anyAtWar)
                    break;

                foreach (var b in _factionsInvolved)
                {
                    if (_isAtWar(a,b))
                    {
                        anyAtWar = true;
                        break;
                    }
                }
            }
            if (!anyAtWar)
            {
                // Nothing sets StillOnGoing back to true, so once the battle ends, every later
                // call returns true.
                StillOnGoing = false;
            }

            return !StillOnGoing;
        }

        public void Reset()
        {
            // Clears cached targets as well as fleets.
            _targetManager.Reset();
            FleetsInvolved.Clear();
        }

        /// <summary>
        /// Grows by 0.1 on each Visualise call and is passed to the dashed line to animate it.
        /// </summary>
        private float offset = 0f;
        public void Visualise()
        {
            offset += 0.1f;

            var vectorLines = Core.Drawing.VectorLines.i.Current;
            foreach (var fleet in FleetsInvolved)
            {
                foreach (var force in fleet.OffscreenBattleForces)
                {
                    if (force.Deleted)
                        continue;

                    if (!force.Visible)
                        continue;

                    // This can also pick and cache a new target, the same way RunBattle does.
                    var target = _targetManager.GetTarget(force, FleetsInvolved);
                    if (target == null)
                        continue;

                    if (target.Deleted)
                        continue;

                    // Converts both universal positions to game coordinates on the map before
                    // drawing.
                    var forcePosition = MapToWorld.UniversalToGameOnMap(force.GetUniversalPositionOfForce(false));
                    var targetPosition = MapToWorld.UniversalToGameOnMap(target.GetUniversalPositionOfForce(false));
                    vectorLines.MovingDashedLine(forcePosition, targetPosition, Color.red, 1, 0.5f, 3, offset);
                }
            }
        }
    }
}
