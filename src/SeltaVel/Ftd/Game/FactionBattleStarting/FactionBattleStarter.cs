/*
 * A lazily created singleton that ties campaign battle starting to game events: a scene change
 * resets state, each update runs the throttled cycle, and the awake event runs blockade checks.
 * The cycle runs once its interval has passed on either the game clock or the real clock. The
 * interval is 0.1 during the setup phase and 5 otherwise. Each cycle updates blockades, leaves out
 * dead blueprint fleets, and passes the rest to BattleStarterCore. Nothing runs in the world
 * editor or outside a campaign.
 */
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.Game.FactionBattleStarting
{
    /// <summary>
    ///     Runs battles between AIs - manage the battle ending conditions in OffscreenFactionCoordinator+OffscreenBattle
    /// </summary>
    public class FactionBattleStarter
    {
        public static FactionBattleStarter Instance
        {
            get
            {
                // The first access creates the instance and registers its event handlers. TearDown
                // clears the field, so the next access builds a fresh instance.
                return _instance ?? (_instance = new FactionBattleStarter());
            }
        }

        /// <summary>
        /// The AllVsAll finder and GAME_STATE.AttackLogic war test are also given to
        /// BlockadeManager below.
        /// </summary>
        public BattleStarterCore Core = new BattleStarterCore(new Ftd.Game.FactionBattleStarting.BattleFinders.AllVsAll(), GAME_STATE.AttackLogic);
        public Ftd.Game.FactionBattleStarting.Blockading.BlockadeManager BlockadeManager = new Ftd.Game.FactionBattleStarting.Blockading.BlockadeManager(GAME_STATE.AttackLogic);

        private FactionBattleStarter()
        {
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.B, TearDown);
            GameEvents.SceneChange.RegWithEvent(Reset);
            GameEvents.UpdateEvent.RegWithEvent(Run);
            GameEvents.AwakeEvent.RegWithEvent(RunBlockadeCode);
        }

        private void TearDown()
        {
            _instance = null;
            GameEvents.SceneChange.UnregWithEvent(Reset);
            GameEvents.UpdateEvent.UnregWithEvent(Run);
            GameEvents.AwakeEvent.UnregWithEvent(RunBlockadeCode);
        }

        public void Reset()
        {
            this.Core.Reset();
        }
        
        private static bool IsRunning
        {
            get
            {
                return GAME_STATE.GetGameType() != enumGameType.worldeditor &&
                       Planets.Instances.InstanceSpecification.i.Header.IsAnyCampaign;
            }
        }

        private static FactionBattleStarter _instance = null;

        private readonly List<SeltaVel.FromTheDepths.Game.Battle.IBattleFleet> _battleFleets = new List<FromTheDepths.Game.Battle.IBattleFleet>();

        private GameTime _gameTime = new GameTime();
        private RealTime _realTime = new RealTime();

        public void Run(ITimeStep dt)
        {
            if (IsRunning)
            {
                var neededCallTimeInterval = SeltaVel.FromTheDepths.Game.Battle.BattleOrchestrator.SetupPhase ? 0.1f : 5f;

                // Passing the interval on either clock starts a cycle. This way real time still
                // drives checks when game time is paused or slowed, and the reverse also holds.
                if (_gameTime.Since > neededCallTimeInterval || _realTime.Since > neededCallTimeInterval)
                {
                    BlockadeManager.RunBlockadeChecks(FleetManager.Instance.fleets);

                    _battleFleets.Clear();
                    for (var index = 0; index < FleetManager.Instance.fleets.Count; index++)
                    {
                        if (!FleetManager.Instance.fleets[index].IsDeadBlueprintFleet())
                            _battleFleets.Add(FleetManager.Instance.fleets[index]);
                    }

                    // The step passed in is the game time since the last cycle. It is read here,
                    // before both clocks are restarted.
                    this.Core.Run(_battleFleets, _gameTime.Since);

                    _gameTime.Now();
                    _realTime.Now();
                }
            }   
        }
        
        private void RunBlockadeCode()
        {
            if(IsRunning)
                BlockadeManager.RunBlockadeChecks(FleetManager.Instance.fleets);
        }
    }
}
