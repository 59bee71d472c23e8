/*
 * Runs the battle lifecycle as a lazily created singleton that moves between Idle, Preparing and
 * Battling. On every update it refreshes the prep GUI and, outside Idle, sanitises the
 * BattleForceManager and recomputes allowances with the Fair allocator. On the non-client side it
 * runs AI positioning while preparing, and while battling it plays forces and checks for an end.
 * BeginBattlePreparation, LaunchBattle, CancelBattle and EndBattle change the state and fill or
 * read the manager, and EndBattle packages reset, suppression and retreat entries for the caller
 * to apply.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using static SeltaVel.Core.Timing.GameEvents;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning;
using SeltaVel.Ftd.Game.BattleOrchestration.EndingOutcomes;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.ExplodingTexts;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class BattleOrchestrator
    {
        public static ILocFile _locFile;

        private static BattleOrchestrator _instance;

        public readonly IPlayer Player;

        /// <summary>
        /// The static constructor runs before the first use of the type, so the localisation file
        /// is loaded before any instance is built.
        /// </summary>
        static BattleOrchestrator()
        {
            _instance = null;
            _locFile = Loc.GetFile("Game_BattleOrchestration_BattleOrchestrator");
        }

        public ObjectId TeamStartingFight { get; private set; }
        public readonly IPrepGui PrepGui = null ;
        public IRunningGui RunningGui = null;

        public BattleOrchestratorPreSetup PreSetup = new BattleOrchestratorPreSetup();
        public BattleState BattleState = BattleState.Idle;
        public BattleOrchestratorForcePointAllocation_Fair Allocator = new BattleOrchestratorForcePointAllocation_Fair();
        public IAiPositionerManager AiPositioner = new AiPositionerManager();

        public BattleForceManager BattleForceManager = new BattleForceManager();
        private GameTime _battleStartTime = new GameTime();
        
        /// <summary>
        /// Each of these static checks reads Instance, so reading any of them creates the singleton
        /// if it does not exist yet.
        /// </summary>
        public static bool Active => Instance.BattleState != BattleState.Idle;
        public static bool Battling => Instance.BattleState == BattleState.Battling;
        public static bool SetupPhase => Instance.BattleState == BattleState.Preparing;
        public static bool PreSetupPhase => Instance.BattleState == BattleState.Idle && InstanceSpecification.i.Header.IsAnyCampaign;
        public static bool Idle => Instance.BattleState == BattleState.Idle;

        public static BattleOrchestrator Instance => _instance ?? (_instance = new BattleOrchestrator());

        /// <summary>
        /// Registers the update and scene-change handlers that TearDown later removes; under unit
        /// testing the base GUI and player types are built instead of the full ones.
        /// </summary>
        private BattleOrchestrator()
        {
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.InBetweenScenes, TearDown);
            PrepGui = Constants.Get.IsUnitTesting ? new PrepGuiBase(this) : (IPrepGui)new BattleOrchestratorPrepGui(this);
            RunningGui = Constants.Get.IsUnitTesting ? new RunningGuiBase(this) : (IRunningGui)new BattleOrchestratorRunningGui(this);
            Player = Constants.Get.IsUnitTesting ? new PlayerBase() : (IPlayer) new BattleOrchestratorPlayer();
            UpdateEvent.RegWithEvent(ConstantUpdate);
            SceneChange.RegWithEvent(Reset);
        }

        /// <summary>
        /// Clearing _instance means the next Instance access builds a new orchestrator with fresh
        /// registrations.
        /// </summary>
        private void TearDown()
        {
            Reset();

            _instance = null;
            
            UpdateEvent.UnregWithEvent(ConstantUpdate);
            SceneChange.UnregWithEvent(Reset);
        }

        public void Reset()
        {
            TeamStartingFight = null;
            BattleForceManager = new BattleForceManager();
            BattleState = BattleState.Idle;
            AiPositioner.Reset();
        }

        public void ConstantUpdate(ITimeStep dt)
        {
            PrepGui.ConstantUpdate();

            if (BattleState != BattleState.Idle)
            {
                // Empty teams may be dropped only while preparing; during Battling the argument is
                // false, so sides that run out stay registered. Allowances are then recomputed
                // every tick, so they follow forces as those forces leave the deck.
                BattleForceManager.Sanitise(BattleState != BattleState.Battling);
                Allocator.Allocate(BattleForceManager);
            }
            else
            {
                PreSetup.ContinualUpdate();
            }
            if (BattleState == BattleState.Preparing)
            {
                if (!Net.IsClient)
                {
                    RunThePositioner();
                    // PlayerTeam creates the player's side if it is missing, so a preparation with
                    // no player forces is cancelled through BattleOrchestratorSync.
                    if (BattleForceManager.PlayerTeam.OrderedForces.Count == 0)
                    {
                        BattleOrchestratorSync.Instance.CancelBattle();
                    }
                }
            }

            if (!Net.IsClient)
            {
                if (BattleState == BattleState.Battling)
                {
                    // On each tick the player brings in at most one force per team, and only then
                    // does the end check run.
                    Player.Play(BattleForceManager);
                    CheckIfFinished();
                }
            }
        }

        private void RunThePositioner()
        {
            AiPositioner.Run(BattleForceManager.Teams);
        }

        public void DisplayYourGui(bool onMap)
        {
            // PreSetupPhase is tested first; in Idle outside a campaign no GUI is drawn.
            if (PreSetupPhase)
            {
                PreSetup.GUIEntry(onMap);
            }
            else if (BattleState == BattleState.Preparing)
            {
                PrepGui.GUIEntry(onMap);
            }
            else if (BattleState == BattleState.Battling)
            {
                RunningGui.GUIEntry(onMap);
            }
        }

        private void CheckIfFinished()
        {
            if (Net.IsClient)
            {
                AdvLogger.LogError("Client's shouldn't be here!", LogOptions.BattleLog);
                return;
            }
            if (BattleForceManager.CheckIfFinished())
            {
                BattleOrchestratorSync.Instance.EndBattle();
            }
        }

        /// <summary>
        /// A fight started by another team passes its position to the prep GUI; every force is then
        /// taken out of play before the state becomes Preparing.
        /// </summary>
        public void BeginBattlePreparation(ObjectId teamStartingFight, Vector3 gp)
        {
            if (teamStartingFight != GAME_STATE.MyTeam)
            {
                PrepGui.OnOtherFactionBeginsFight(gp);
            }

            TeamStartingFight = teamStartingFight;
            ForceManager.Instance.TakeAllForcesOutOfPlay();
            BattleState = BattleState.Preparing;
            ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Get("Display_PrepareForBattle", "Prepare for Battle!", true), 3, 1);
        }

        /// <summary>
        /// The battle flags are cleared through the old manager before it is replaced with an empty
        /// one; the null-conditional call lets this run without a manager.
        /// </summary>
        public void CancelBattle()
        {
            BattleForceManager?.CancelBattle();
            BattleForceManager = new BattleForceManager();
            BattleState = BattleState.Idle;
        }

        public void LaunchBattle()
        {
            _battleStartTime.Now();
            BattleState = BattleState.Battling;

            AdvMusicPlayer.GetSingleton().TriggerAgain("Battle launched", 1f);
            ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Get("Display_BattleBegins", "Battle Begins!", true), 2, 1);

            // Start totals are taken before renumbering. The second pass stores each force's
            // current list index as its BattleSpawnOrder, which fixes in place any reorder made by
            // ChangeSpawnOrder, so later AddForce inserts sort against that order.
            BattleForceManager.Teams.ForEach(t => t.TotalForcePointsAtStart = t.TotalForcePoints());
            BattleForceManager.Teams.ForEach(t => t.OrderedForces.Each((f, i) => f.BattleSpawnOrder = i));
        }

        public EndBattleInfo EndBattle(bool premature)
        {
            EndBattleInfo info = new EndBattleInfo();
            info.BattleTimer = _battleStartTime;
            info.MeritsAwarded = new MeritsCalculation(BattleForceManager);

            // A ResetInfo is queued for each non-deleted ordered force; drones get none here.
            var AF = BattleForceManager.AllForces();
            for (var i = 0; i < AF.Count; i++)
            {
                var f = AF[i];
                if (f.Deleted) continue;
                info.AddResetInfo(new ResetInfo(f));
            }
            //Check for suppression
            if (premature)
            {
                // Suppression is gathered only for a premature end and only from the player's
                // forces; an exception is logged and the retreat step still runs.
                try
                {
                    for (var forceIndex = 0; forceIndex < BattleForceManager.PlayerTeam.OrderedForces.Count; forceIndex++)
                    {
                        var f = BattleForceManager.PlayerTeam.OrderedForces[forceIndex];
                        if (f.Deleted) continue;
                        if (f.IsSupressed)
                        {
                            info.AddSuppressedForce(f);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    AdvLogger.LogException("Unhandled exception in suppression logic", e, LogOptions.BattleException);
                }
            }
            //Check for retreat
            try
            {
                // A blockaded fleet is listed as retreating only when its blockader is itself one
                // of the battle's fleets, and wasInBattle is passed as false. Errors are logged so
                // that the info is still returned.
                var allFleets = BattleForceManager.AllFleets();
                IEnumerable<IBattleFleet> fleetsThatAreBlockaded = GetFleetsThatAreBlockaded();


                foreach (var f in fleetsThatAreBlockaded)
                {
                    if (f.Deleted) continue;
                    if (allFleets.Contains(f.BlockadeInfo.FleetBlockadedBy))
                    {
                        info.AddRetreating(f, f.BlockadeInfo.FleetBlockadedBy, false);
                    }
                }
            }
            catch (System.Exception e)
            {
                AdvLogger.LogException("Unhandled exception in calculating blockade/retweet units.", e, LogOptions.BattleException);
            }

            return info;
        }

        /// <summary>
        /// Gathers blockaded player-faction fleets from the global FleetManager and from the
        /// player's battle side; Distinct drops a fleet found in both. Distinct is lazy, so the
        /// result is built when EndBattle iterates it.
        /// </summary>
        private IEnumerable<IBattleFleet> GetFleetsThatAreBlockaded()
        {
            List<IBattleFleet> r = new List<IBattleFleet>();

            for(int i = 0; i < FleetManager.Instance.fleets.Count; i++ )
            {
                var fAll = FleetManager.Instance.fleets[i];

                if (fAll.FactionId == GAME_STATE.MyTeam)
                {
                    if (fAll.BlockadeInfo.IsBlockaded)
                    {
                        r.Add(fAll);
                    }
                }
            }

            for (var index = 0; index < BattleForceManager.PlayerTeam.Fleets.Count; index++)
            {
                var f = BattleForceManager.PlayerTeam.Fleets[index];
                if (f.BlockadeInfo.IsBlockaded)
                {
                    r.Add(f);
                }
            }
            
            return r.Distinct();
        }
    }
}
