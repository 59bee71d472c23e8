/*
 * Runs one battle-start cycle per Run call, and does nothing on network clients. It splits fleets
 * into player and AI lists, leaving out AI fleets already in an offscreen battle, then ends
 * finished offscreen battles and acts according to the orchestrator's state. When the orchestrator
 * is idle, it advances offscreen faction battles, lets the finder record attack intentions in the
 * container, prunes and announces them, and launches at most one ready battle. During the setup
 * phase it pulls nearby fleets into the battle being formed through the FleetAdder.
 */
using System;
using System.Collections.Generic;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ftd.Game.FactionBattleStarting.BattleFinders;
using SeltaVel.Ftd.Game.FactionBattleStarting.FactionVsFaction;
using SeltaVel.Ftd.Game.FactionBattleStarting.FleetAddition;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core;

namespace SeltaVel.Ftd.Game.FactionBattleStarting
{
    /// <summary>
    /// Will manage battle starts for the player and AI
    /// </summary>
    public class BattleStarterCore
    {
        /// <summary>
        /// Handles faction-vs-faction battles fought off screen. It is given OnKilled so that
        /// destroyed forces leave a resource dump and are deleted.
        /// </summary>
        private readonly OffscreenFactionBattleCoordinator OffscreenFactionBattleCoordinator;
        private readonly IFleetAdder _adder;
        private readonly IBattleFinder _finder;
        private readonly Func<ObjectId, ObjectId, bool> _fnIsAtWar;
        public int BattleStartCount { get { return Container.BattleStarts.Count; } }
        public int OffscreenBattleCount { get { return OffscreenFactionBattleCoordinator.BattleCount; } }

        //Faction vs player battle begin
        private BattleStartContainer Container = new BattleStartContainer();

        /// <summary>
        /// Cleared and refilled at the start of every Run, then shared with the finder and the
        /// offscreen coordinator.
        /// </summary>
        private readonly List<IBattleFleet> _playerFleets = new List<IBattleFleet>();
        private readonly List<IBattleFleet> _aiFleets = new List<IBattleFleet>();

        /// <summary>
        /// The same war test is shared by the finder call, the offscreen coordinator and the fleet
        /// adder.
        /// </summary>
        public BattleStarterCore(IBattleFinder finderType, Func<ObjectId, ObjectId, bool> fnIsAtWar)
        {
            _finder = finderType;
            _fnIsAtWar = fnIsAtWar;
            OffscreenFactionBattleCoordinator = new OffscreenFactionBattleCoordinator(fnIsAtWar, OnKilled);
            _adder = new FleetAdder(AddToBattleCallback, _fnIsAtWar);
        }

        public void VisualiseOffscreenBattles()
        {
            OffscreenFactionBattleCoordinator.VisualiseFights();
        }

        private void AddToBattleCallback(IBattleFleet obj)
        {
            BattleOrchestratorSync.Instance.AddFleetToBattle(obj);
        }

        public void Run(IEnumerable<IBattleFleet> allObjects, float timeStep)
        {
            // Returns at once on a network client, so battles are started only where IsClient is
            // false.
            if (Net.IsClient) return;
            SplitOutPlayerAndAiFleets(allObjects);
            // The split runs before EndBattles, so fleets whose offscreen battle ends now are
            // still left out of _aiFleets for this cycle.
            OffscreenFactionBattleCoordinator.EndBattles();
            if (BattleOrchestrator.Idle)
            {
                if (OffscreenFactionBattleCoordinator.HasBattles)
                {
                    // Free AI fleets are offered to running offscreen battles before those battles
                    // are stepped forward.
                    OffscreenFactionBattleCoordinator.AddFleetsToBattles(_aiFleets);
                    OffscreenFactionBattleCoordinator.RunBattles(timeStep);
                }
                _finder.FindPossibleBattles(_fnIsAtWar, Container, _aiFleets, _playerFleets);
                Container.RemoveOldBattles();
                Container.PromptScreenForBattle();
                // Runs after pruning, so an expired or deleted pair is never launched.
                StartBattles();
            }
            else if (BattleOrchestrator.SetupPhase)
            {
                // Receives every fleet, including player fleets and fleets in offscreen battles.
                // The adder itself skips player fleets and fleets already in combat.
                AddFleetsToBattle(allObjects);
            }
        }

        private void SplitOutPlayerAndAiFleets(IEnumerable<IBattleFleet> allObjects)
        {
            _playerFleets.Clear();
            _aiFleets.Clear();
            foreach (var fl in allObjects)
            {
                if (fl.IsAPlayerTeam)
                {
                    _playerFleets.Add(fl);
                }
                else if (!OffscreenFactionBattleCoordinator.InvolvedInBattle(fl))
                {
                    _aiFleets.Add(fl);
                }
            }
        }

        private void AddFleetsToBattle(IEnumerable<IBattleFleet> allObjects)
        {
            // The orchestrator's current combat fleets are the reference set that distances and
            // membership are measured against.
            _adder.Add(allObjects, BattleOrchestrator.Instance.BattleForceManager.AllFleets());
        }

        private void StartBattles()
        {
            AIBattleStartInfo aiBattleStartInfo;
            // At most one pending battle is launched per Run.
            if (Container.GetReadyToLaunch(out aiBattleStartInfo))
            {
                if (aiBattleStartInfo.FactionVsFaction)
                {
                    OffscreenFactionBattleCoordinator.BeginBattle(aiBattleStartInfo.Attacker, aiBattleStartInfo.ToAttack);
                }
                else
                {
                    // Setup starts at the attacker's position under the attacker's faction, and
                    // only then are both fleets added.
                    BattleOrchestratorSync.Instance.BeginSetupPhase(aiBattleStartInfo.Attacker.FactionId, aiBattleStartInfo.Attacker.CurrentPosition);
                    BattleOrchestratorSync.Instance.AddFleetToBattle(aiBattleStartInfo.Attacker);
                    BattleOrchestratorSync.Instance.AddFleetToBattle(aiBattleStartInfo.ToAttack);
                }
            }
        }

        public void Reset()
        {
            Container.Reset();
            OffscreenFactionBattleCoordinator.Reset();
        }

        /// <summary>
        /// Drops a resource dump worth the force's materials where it died, but only if that value
        /// is positive. The force is deleted only on the main thread. On any other thread an error
        /// is logged and the force stays in place.
        /// </summary>
        public static void OnKilled(IOffscreenBattleForce target)
        {
            float materials = target.MaterialCostPlusMaterials;
            if (materials > 0f)
            {
                ResourceDumpSync.CreateNewDump(target.GetUniversalPositionOfForce(false), target.FactionId, materials);
            }
            if(Aux.IsMainThread) {
                ForceManager.Instance.DeleteForce(target as Force);
            }
            else {
                AdvLogger.LogError("Should not be trying to kill forces from a background thread", LogOptions.ThreadSafe);
            }
        }
    }
}
