/*
 * Runs a self-sustaining demo battle behind the main menu. While OkayToFight holds, it spawns
 * small random faction vehicles around this object's position, scraps constructs that have lived
 * too long, and wipes the field as soon as the conditions fail. Update drives everything: it
 * advances the delayed caller that runs ManageBattle and accumulates the battle duration.
 * Blueprints load on a second thread, and the spawn happens in the dispatched callback, which
 * rechecks the conditions. Universe and scene change events restart a quiet period during which no
 * fighting is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Modes.MainMenu.Ui;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.Multiplayer;
using Assets.Scripts.Persistence;
using Assets.Scripts;
using UnityEngine;



namespace SeltaVel.FromTheDepths.Game
{
    public class AutoBattle : MonoBehaviour
    {

        System.Random _RNG = new System.Random();

        /// <summary>
        /// Advanced only from Update while in the main menu, so ManageBattle's schedule pauses
        /// elsewhere; the first call comes 1.5 after Start, then one every 10.
        /// </summary>
        DelayedFunctionCaller<ITimeStep> _fnCaller = new DelayedFunctionCaller<ITimeStep>();
        public int maxCombatants = 4;
        public int startingCombatants = 2;
        /// <summary>
        /// Grows only while in the main menu and drops back to 0 in any other game type; once past
        /// 600, SpawnNewContestant refuses to spawn, though ManageBattle keeps scrapping old
        /// constructs.
        /// </summary>
        public float _battleDuration = 0;
        
        /// <summary>
        /// Taken once in Start and converted to a universal position for every spawn, so moving the
        /// object later does not move the battle.
        /// </summary>
        private Vector3 _battlePosition = Vector3.zero;

        /// <summary>
        /// Stamped by EventHasHappened on universe or scene change; OkayToFight stays false until
        /// GameTime.Since on it exceeds 5.
        /// </summary>
        GameTime _stopRunning = new GameTime();

        /// <summary>
        /// All four must hold: the quiet period has elapsed, the game type is main menu, more than
        /// 1 has passed since level load, and either the main menu UI is showing or no GUI is.
        /// Opening any other GUI makes this false, and Update then wipes the battle.
        /// </summary>
        bool OkayToFight
        {
            get
            {
                return _stopRunning.Since > 5f &&
                   GAME_STATE.GetGameType() == enumGameType.mainmenu &&
                     GameTimer.Instance.TimeSinceLevelLoad > 1f &&
                       (GuiDisplayer.GetSingleton().IsTypeShowing(typeof(MainMenuUi)) || !GuiDisplayer.GetSingleton().IsAnyGUIShowing());
                                     
            }
        }


        public void Start()
        {
            _battlePosition = transform.position;

            _fnCaller.Add(
                new DelayedFunction<ITimeStep>
                {
                    FunctionToCall = ManageBattle,
                    Period = 10,
                    FirstCallPeriod = 1.5f
                });

            // Initial contestants skip the 1.5 wait, but only if the conditions already hold at
            // Start; otherwise ManageBattle fills the field later, one per call.
            if (OkayToFight)
            {
                // spawn in initial combatants
                for (int i = 0; i < startingCombatants; ++i)
                    SpawnNewContestant();
            }

            GameEvents.UniverseChange.RegWithEvent(EventHasHappened);
            GameEvents.SceneChange.RegWithEvent(EventHasHappened);
        }

        void EventHasHappened()
        {
            _stopRunning.Now();
        }

        public static void EndBattle()
        {
            // Iterates a copy, so the loop is unaffected if destroying a construct changes the
            // manager's collection.
            List<MainConstruct> allConstructs = new List<MainConstruct>(StaticConstructablesManager.constructables);

            // go through and destroy
            foreach (var c in allConstructs)
            {
                // Constructs whose force is named GUIDE, compared ignoring case, are kept; every
                // other construct is destroyed.
                if (c != null && !c.GetForce().Name.Equals("GUIDE", StringComparison.CurrentCultureIgnoreCase))
                {
                    c.DestroyCompletely(DestroyReason.Wiped);
                }
            }

            new GameEvents().__ClearBattleEffects();
        }

        public void Update()
        {
            if (GAME_STATE.GetGameType() == enumGameType.mainmenu)// if in main menu
            {
                // increment duration
                var ts = new TimeStep(Time.deltaTime);
                _fnCaller.PassageOfTIme(ts);
                _battleDuration += ts.DeltaTime;

                // Checked every frame, so anything present while the conditions fail is destroyed
                // at once.
                if (!OkayToFight)
                    EndBattle();
            }
            else
                _battleDuration = 0;
        }

        /// <summary>
        /// With maxCombatants 4 and 3 constructs present, one contestant is requested; at most one
        /// spawn is requested per call, and a blueprint still loading is not yet counted.
        /// </summary>
        void ManageBattle(ITimeStep dt)
        {
            if (!OkayToFight)
                return;

            //check how many constructs there are
            int numConstructs = StaticConstructablesManager.GetNumberOfConstructables();

            // if under max, spawn in new
            if (numConstructs < maxCombatants)
                SpawnNewContestant();

            foreach (var c in StaticConstructablesManager.constructables)
            {
                // Anything alive more than 50 since spawning is scrapped without dumping, which
                // keeps the fight turning over.
                if (c != null)
                {
                    // kill off anyone that is old and sentimental
                    if (c.SpawnTime.Since > 50f)
                        c.Scrapping.StartScrap(enumScrapType.destroy, enumDumpType.DontDump);
                }
            }


            
        }

        void SpawnNewContestant()
        {
            if (_battleDuration > 600f)
                return;

            // pick a design
            List<WorldSpecificationFactionDesign> designs = FactionSpecifications.i.GetMatchingDesigns(
                d => d != null &&
                    d.ZENLELIX.AliveVolume < 3000f &&
                    d.ConstructableType == enumConstructableTypes.vehicle &&
                    d.IsInGenericFleet() &&
                    d.MainMenuSpawnOptions == FactionDesignMainMenuSpawn.CanSpawn);

            // Nothing spawns unless some design is a vehicle under 3000 alive volume, in the
            // generic fleet and allowed to spawn on the main menu.
            if (designs.Count == 0)
            {
                return;
            }

            WorldSpecificationFactionDesign design = designs[_RNG.Next(designs.Count)];

            var bpFile = design.GetBlueprintFile();
            // Designs without a blueprint file are skipped without spawning anything.
            if (bpFile.Exists)//will exist for RRM designs
            {
                // The load runs off the main thread and the spawn runs later in the dispatched
                // callback, so the conditions and the design's presence are rechecked there, since
                // either may have changed meanwhile.
                SecondThread.Instance.SecondThreadThenDispatch(
                    () =>
                    { 
                        return bpFile.Load();
                    }, // get me a blueprint
 
                    (BP) =>//when blueprint is load, spawn construct
                    {
                        // we need to check we are still able to spawn
                        if (!OkayToFight)
                            return;
                        
                        // if no design, we can't spawn
                        if (WorldSpecificationFactionDesigns.GetDesignOfFaction(design.Id) == null)
                            return;

                        // how will we roate?
                        PositionAdjustmentFtdSingleEntity adj = new PositionAdjustmentFtdSingleEntity(design.MinimumDimensions, design.MaximumDimensions);
                        // Attempts 0 to 4 take a fresh random offset; from the fifth on, the
                        // horizontal position proposed in p is kept and only its height is
                        // re-rolled.
                        adj.GetSpawnPointOffset = (i, p) =>
                        {

                            if (i < 5)// try 5 times to get a position
                                return design.GetRandomSpawnPointOffset();
                            else
                            {
                                p.y = design.GetRandomSpawnPointOffset().y;
                                return p;
                            }
                        };

                        // this callback is used to assess the rotation of the vehicle on spawn
                        adj.RotatePlacementByRandomOffset = (offset) =>
                        {
                            // look towards battle
                            Vector3 normalXZ = offset;
                            normalXZ.y = 0;                            
                            // An offset of (200, 10, -100) flattens to (200, 0, -100); looking
                            // along (-200, 0, 100) turns the vehicle back toward the point the
                            // offset was measured from.
                            return Quaternion.LookRotation(-normalXZ);
                        };

                        // okay, we need to spawn the construct
                        Vector3d position = PlanetList.MainFrame.FramePositionToUniversalPosition(_battlePosition) + new Vector3(0,design.GetRandomSpawnPointOffset().y,0);

                        // rotate the construct so front is towards the base
                        Quaternion rotation = Quaternion.identity;

                        // See if we can move it into a safe position or not
                        int maxIterations = 20;
                        // Adjust takes the position, rotation, search distance and iteration
                        // budget by ref and may change them; it is given 20 iterations and a
                        // search distance of 1000.
                        float searchDistance = 1000;

                        // adjust the ship...
                        var valid = adj.Adjust(ref position, ref rotation, ref searchDistance, 60f, ref maxIterations);

                        // Any result other than Failed spawns the blueprint ignoring damage in
                        // creative mode, owned by the design's faction with AssignNameToForce set.
                        if (valid != RepositionState.Failed)
                        {
                            var spawnInit = new BlueprintInitialisation();
                            spawnInit.Run(new BlueprintPositioning(position, rotation),
                                new Blueprint2Construct(BP, SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
                                {
                                    AssignNameToForce = true
                                }, design.Id.FactionId);

                           
                        }
                    });
            }
        }
    }


}
