/*
 * Turns game events into Steam stats and achievements for the local player. A lazily created
 * singleton subscribes to a once-a-second tick and to unit-defeated events. It also exposes public
 * hooks that other game code calls when missiles die, merits are awarded, commodities are made and
 * so on. Most paths first require a built-in planet with no overridden game options, and often a
 * ranked or fixed-difficulty campaign mode, before touching StatsList or AchievementLogger.
 * StatsLogger is a static wrapper around SteamUserStats that registers Steam callbacks, retries
 * fetching current stats and skips storing until they have been received.
 */
using SeltaVel.Core;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.AchievementsAndStats.Ui;
using SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay;
using SeltaVel.Ftd.Constructs.Modules.Main.Settings;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.PlayerProfiles;
using Steamworks;
using UnityEngine;


namespace SeltaVel.Ftd.AchievementsAndStats
{
    /// <summary>
    /// There is one instance per run. Two bool latches stop the once-only achievement checks in
    /// RegularUpdate from running again after they have fired.
    /// </summary>
    public class FtdAchievementAndStatListener
    {
        /// <summary>
        /// TearDown clears this field, so the next Instance access builds a new listener, which
        /// subscribes to the events again and starts with fresh latches.
        /// </summary>
        static FtdAchievementAndStatListener _instance = null;
        /// <summary>
        /// This is fetched once in the constructor. VerifyBuiltInStandardPhysics reads its Options
        /// on every call.
        /// </summary>
        private MGameConfig _config;

        public static FtdAchievementAndStatListener Instance
        {
            get
            {
                // The first access runs the constructor and its event registration; later accesses
                // reuse the same object until TearDown nulls it.
                return _instance ?? (_instance = new FtdAchievementAndStatListener());
            }
        }

        private bool _glowInDarkDone = false;
        private bool _pettySquabblesDone = false;

        private FtdAchievementAndStatListener() 
        {
            // Registering for the last teardown phase lets TearDown unregister both handlers and
            // drop the instance.
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Last, TearDown);
            GameEvents.Once_Second.RegWithEvent(RegularUpdate);
            GameEvents.UnitDefeated.RegWithEvent(UnitDefeated);


            _config = ProfileManager.Instance.GetModule<MGameConfig>();
        }

        /// <summary>
        /// Returns true only on a built-in planet whose game options have nothing overridden. Stats
        /// earned on custom planets or with altered options are therefore ignored by every caller.
        /// </summary>
        private bool VerifyBuiltInStandardPhysics()
        {

            if (!PlanetLoader.PlanetIsBuiltIn)
                return false;
            if (_config.Options.AnythingBeingOverriden())
                return false;
            return true;
        }

        /// <summary>
        /// Adventure and single-player missions count as ranked at any setting. Campaigns count
        /// unless their difficulty is Creative. Any other header, such as a designer session, is
        /// unranked.
        /// </summary>
        private bool IsRankedMode()
        {
            if (InstanceSpecification.i.Header.IsAdventure)
                return true;
            if (InstanceSpecification.i.Header.IsSinglePlayerMission)
                return true;
            if (InstanceSpecification.i.Header.IsAnyCampaign)
                return InstanceSpecification.i.Header.CampaignHeader.Difficulty != DifficultySettings.Creative;
            return false;
        }

        /// <summary>
        /// Uses the same campaign rule as IsRankedMode but without the adventure and mission cases,
        /// so it accepts fewer sessions.
        /// </summary>
        public bool IsFixedDifficultyCampaign()
        {
            if (InstanceSpecification.i.Header.IsAnyCampaign)
                return InstanceSpecification.i.Header.CampaignHeader.Difficulty != DifficultySettings.Creative;
            return false;
        }

        /// <summary>
        /// Handles GameEvents.UnitDefeated. Only a Force payload is scored; any other object falls
        /// through the cast and is ignored.
        /// </summary>
        private void UnitDefeated(object obj)
        {
            if (!SteamWrapper.Initialized)
                return;
            if (!VerifyBuiltInStandardPhysics())
                return;

            if (!IsRankedMode())
                return;


            Force destroyed;
            if ((destroyed = obj as Force) != null)
            {
                // Losses of the player's own team never count.
                if (destroyed.FactionId == GAME_STATE.MyTeam) 
                    return;
                    
                // Only forces spawned from a valid faction design are scored, because every check
                // below reads that design.
                if (destroyed.Source.DesignIdValid)
                {
                    WorldSpecificationFactionDesign design;
                    if ((design = destroyed.Source.GetFactionDesign()) != null)
                    {
                        // The kill counts only when the damager reported for the defeated force
                        // belongs to the player's team.
                        if (destroyed.C.GetDamager().FactionId == GAME_STATE.MyTeam)
                        {
                            if (design.BlueprintType == enumBlueprintType.Plane)
                                StatsList.GetInt(StatNames.int_planes_destroyed).Increment(1);
                            // Godly kills are split by AliveVolume. Above 30000 counts as large;
                            // exactly 30000 or less counts as small.
                            if (design.DifficultyFromFirepowerToMaterialRatio() == DesignDifficulty.Godly)
                            {
                                if (design.ZENLELIX.AliveVolume > 30000f)
                                {
                                    StatsList.GetInt(StatNames.int_large_godlies).Increment(1);
                                    AdvLogger.LogEvent("Large godly killed " + design.Name);
                                }                                    
                                else
                                {
                                    StatsList.GetInt(StatNames.int_small_godlies).Increment(1);
                                    AdvLogger.LogEvent("Small godly killed " + design.Name);
                                }                                    
                            }

                                
                            // Grants ASSASSIN when more than 99% of the blocks, including those on
                            // subconstructs, were still alive at defeat.
                            if (destroyed.C.AllBasics.GetFractionAliveBlocksIncludingSubConstructables() > 0.99f)
                            {
                                AchievementLogger.TrySetAchievement("ASSASSIN");
                            }

                            // One specific design id grants EYRIE. The number is compared exactly
                            // as written.
                            if (design.Id.ObjectId.Id == 553275177)
                            {
                                AchievementLogger.TrySetAchievement("EYRIE");
                            }

                                
                            // A kill of any design from one specific faction id adds one to
                            // int_sd_kills.
                            if (design.Id.FactionId.Id == 1963323994)
                                StatsList.GetInt(StatNames.int_sd_kills).Increment(1);
                        }
                        
                        
                    }
                    
                }
            }
        }

        /// <summary>
        /// Runs once a second through three independent sections: a team count during
        /// fixed-difficulty campaign battles, speed and RTG checks in the single-player designer,
        /// and explosive damage in ranked modes.
        /// </summary>
        private void RegularUpdate(ITimeStep obj)
        {
            
            if (!SteamWrapper.Initialized)
                return;
            if (!VerifyBuiltInStandardPhysics())
                return;

            if (IsFixedDifficultyCampaign())
            {
                if (BattleOrchestrator.Battling)
                {
                    if (!_pettySquabblesDone)
                    {
                        // Once a battle has three or more teams, 3TEAMS is set and the latch skips
                        // the count from then on.
                        if (BattleOrchestrator.Instance.BattleForceManager.Teams.Count >= 3)
                        {
                            _pettySquabblesDone = true;
                            AchievementLogger.TrySetAchievement("3TEAMS");
                        }

                    }
                }
            }
            if (InstanceSpecification.i.Header.IsSinglePlayerDesigner)
            {
                // Keeps the highest filtered speed among the player's own constructs whose centre
                // of mass is below y 500. For example, speeds of 40 and 55 give 55.
                float maxSpeed = 0f;
                foreach (MainConstruct t in StaticConstructablesManager.constructables)
                {
                    if (t.Team == GAME_STATE.MyTeam)
                    {
                        if (t.CreatorDetails.IsMine)
                        {
                            if (t.CentreOfMass.y < 500f)
                                maxSpeed = Mathf.Max(maxSpeed, t.TopSpeedAndAltitude.FilteredSpeed);

                            if (!_glowInDarkDone)
                            {
                                // GLOW_IN_DARK needs 15 or more entries in a single construct's
                                // RTG store; totals across constructs are not combined.
                                if (t.BlockTypeStorage.RTGStore.Count >= 15)
                                {
                                    AchievementLogger.TrySetAchievement("GLOW_IN_DARK");
                                    _glowInDarkDone = true;
                                }
                                
                            }
                                
                        }
                    }
                }
                // The stat is written only when a qualifying construct moved. The cast truncates,
                // so 55.9 is stored as 55.
                if (maxSpeed > 0f)
                {
                    StatsList.GetInt(StatNames.int_maximum_speed).SetCurrentValue((int)maxSpeed);
                }
            }

            if (IsRankedMode())
            {
                //Damage done by my team
                HudDamageInfoStore store;
                // When GetStore finds no record for the team, the explosive damage stat is left
                // unchanged.
                if (HudDamageDisplayer.Instance.Store.GetStore(GAME_STATE.MyTeam, out store))
                {
                    StatsList.GetInt(StatNames.int_explosive_damage).SetCurrentValue(store.ExplosiveDamage);
                }
                    
                                
            }
        }

        /// <summary>
        /// Undoes the constructor's registrations so no handler outlives the dropped instance.
        /// </summary>
        private void TearDown()
        {
            _instance = null;
            GameEvents.Once_Second.UnregWithEvent(RegularUpdate);
            GameEvents.UnitDefeated.UnregWithEvent(UnitDefeated);
        }

        /// <summary>
        /// Unlike the two event handlers, this hook does not check SteamWrapper.Initialized.
        /// </summary>
        public void WeKilledAMissile()
        {
            if (!VerifyBuiltInStandardPhysics()) 
                return;
            if (!IsRankedMode())
                return;

            StatsList.GetInt(StatNames.int_missiles_destroyed).Increment(1);
                
        }

        /// <summary>
        /// Requires a campaign of any difficulty, Creative included, and skips the planet and
        /// options check.
        /// </summary>
        public void MaximumRadarRangeAchieved()
        {
            if (!InstanceSpecification.i.Header.IsAnyCampaign)
                return;

            AchievementLogger.TrySetAchievement("MAX_RADAR_RANGE");

        }

        public void BattleMeritsAwarded(float merits)
        {
            if (!VerifyBuiltInStandardPhysics())
                return;
            if (!IsFixedDifficultyCampaign())
                return;

            // The merits value replaces the stored stat rather than adding to it.
            StatsList.GetFloat(StatNames.float_battle_merits).SetCurrentValue(merits);
            
          
        }

        public void AdventureModeDifficultyReached(float difficulty)
        {
            if (!VerifyBuiltInStandardPhysics())
                return;

            // Rounds up, so a difficulty of 3.2 is stored as 4. No mode check is made beyond the
            // planet and options check.
            StatsList.GetInt(StatNames.int_adventure_progression).SetCurrentValue(Mathf.CeilToInt(difficulty));
        }

        public void CommoditiesMade(float commoditiesMade)
        {
            // Only counts when Net.IsDisconnected is true, which limits this to play without a
            // network session.
            if (!Net.IsDisconnected)
                return;
            if (!VerifyBuiltInStandardPhysics())
                return;
            if (!IsFixedDifficultyCampaign())
                return;
            
            // The cast truncates toward zero, so 2.7 commodities add 2.
            StatsList.GetInt(StatNames.int_commodities_made).Increment((int)commoditiesMade);
            
        }

        public void CommoditiesGifted(float amount)
        {
            // Uses the same gating as CommoditiesMade.
            if (!Net.IsDisconnected)
                return;
            if (!VerifyBuiltInStandardPhysics())
                return;
            if (!IsFixedDifficultyCampaign())
                return;
            
            StatsList.GetInt(StatNames.int_commodities_given).Increment((int)amount);
            
        }

        public void BattleConcluded(float enemyVolumeDestroyed, float battleTimerSince)
        {
            // Battles with 100 or less enemy volume destroyed are ignored.
            if (enemyVolumeDestroyed <= 100.0)
                return;
            
            // Stores volume per unit of battle time, truncated. For example, 5000 volume over 250
            // gives 20.
            StatsList.GetInt(StatNames.int_alpha_strike).SetCurrentValue((int) (enemyVolumeDestroyed/battleTimerSince));
            

        }
        
        
        public void WarDeclaredOnAlly()
        {
            if (!VerifyBuiltInStandardPhysics())
                return;
            if (!IsFixedDifficultyCampaign())
                return;

            AchievementLogger.TrySetAchievement("WAR_ON_ALLY");

        }

        
    }

    /// <summary>
    /// The static constructor runs on first use of the class. It creates the four Steam callback
    /// objects, which the static fields keep referenced.
    /// </summary>
    internal static class StatsLogger
    {
        private static Callback<UserStatsStored_t> StatsStored;
        private static Callback<UserAchievementStored_t> AchievementStored;
        private static Callback<UserStatsReceived_t> StatsReceived;
        private static Callback<GlobalAchievementPercentagesReady_t> GlobalAchievementReportReady;

        /// <summary>
        /// Set only after a successful stats receipt. StoreStats does nothing until then.
        /// </summary>
        public static bool StatsHaveBeenReceived = false;
        /// <summary>
        /// Each failed receipt raises this count, and a retry is scheduled only while it is below
        /// 10. After the tenth failure no more requests are made.
        /// </summary>
        private static int StatRetrieveFailCount = 0;

        static StatsLogger()
        {
            StatsStored = new Callback<UserStatsStored_t>(OnStatsStored, false);
            AchievementStored = new Callback<UserAchievementStored_t>(OnAchievementStored, false);
            StatsReceived = new Callback<UserStatsReceived_t>(OnStatsRecieved, false);
            GlobalAchievementReportReady = new Callback<GlobalAchievementPercentagesReady_t>(
                OnGlobalAchievementReportReceived, false);


        }

        private static void OnGlobalAchievementReportReceived(GlobalAchievementPercentagesReady_t param)
        {
            AdvLogger.LogEvent($"Global achievement results received {(param.m_eResult)}");
        }

        private static void OnStatsRecieved(UserStatsReceived_t param)
        {
            AdvLogger.LogEvent($"Stats received {(param.m_eResult)}");
            if (param.m_eResult == EResult.k_EResultOK)
            {
                StatsHaveBeenReceived = true;
                // Global percentages are requested only after the player's own stats arrive; their
                // result is only logged.
                SteamUserStats.RequestGlobalAchievementPercentages();
            }
            else
            {
                StatRetrieveFailCount++;
                if (StatRetrieveFailCount < 10)
                {
                    // Schedules another RequestCurrent with a delay argument of 5. Its reply comes
                    // back through this same handler.
                    CoroutineLaunch.Invoke(RequestCurrent, 5);
                }
            }
        }

        private static void OnAchievementStored(UserAchievementStored_t param)
        {
            AdvLogger.LogEvent("Achievement stored " + param.m_rgchAchievementName);

            // The name is added to StatsSubject.Completed only when both progress values are zero.
            // Any other progress report is only logged.
            if (param.m_nCurProgress == 0 && param.m_nMaxProgress == 0)
            {
                StatsSubject.Completed.Add(param.m_rgchAchievementName);

            }

        }

        private static void OnStatsStored(UserStatsStored_t param)
        {
            AdvLogger.LogEvent($"Stats stored {(param.m_eResult)}");
        }
        
        /// <summary>
        /// Reads the current value, adds change and writes the sum back. A failed read only logs a
        /// warning, and the outcome of the write is not passed to the caller.
        /// </summary>
        public static void IncrementFloatStat(string statName, float change)
        {
            if (SteamWrapper.Initialized)
            {
                if (SteamUserStats.GetStat(statName, out float value))
                {
                    if (!SteamUserStats.SetStat(statName, value + change))
                    {
                    }
                }
                else
                {
                   AdvLogger.LogWarning("Did not manage to get float stat " + statName +" to increment");
                }
               
            }
        } 

        /// <summary>
        /// Returns true only when Steam is initialized and SetStat accepts the value. The value is
        /// sent to Steam's servers only when StoreStats runs.
        /// </summary>
        public static bool SetFloatStat(string statName, float newValue)
        {
            if (SteamWrapper.Initialized)
            {
                if (!SteamUserStats.SetStat(statName, newValue))
                {
                    AdvLogger.LogWarning("Did not manage to set float stat " + statName);
                    return false;
                }
                return true;
                
            }
            return false;
        }

        public static bool SetIntStat(string statName, int newValue)
        {
            if (SteamWrapper.Initialized)
            {
                if (!SteamUserStats.SetStat(statName, newValue))
                {
                    AdvLogger.LogWarning("Did not manage to set int stat " + statName);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// currentValue is 0 whenever false is returned, whether Steam is uninitialized or the read
        /// failed.
        /// </summary>
        public static bool GetFloatStat(string statName, out float currentValue)
        {
            if (SteamWrapper.Initialized)
            {
                if (SteamUserStats.GetStat(statName, out currentValue))
                {
                    return true;
                }
                
                AdvLogger.LogWarning("Did not manage to get float stat " + statName);
                currentValue = 0;
                return false;
            }
            currentValue = 0;
            return false;
        }
        
        public static bool GetIntStat(string statName, out int currentValue)
        {
            if (SteamWrapper.Initialized)
            {
                if (SteamUserStats.GetStat(statName, out currentValue))
                {
                    return true;
                }
                AdvLogger.LogWarning("Did not manage to get int stat " + statName);
                currentValue = 0;
                return false;
            }
            currentValue = 0;
            return false;
        }

        /// <summary>
        /// Returns without doing anything until OnStatsRecieved has seen a successful result, so no
        /// upload happens before the stats are loaded.
        /// </summary>
        public static void StoreStats()
        {
            if (SteamWrapper.Initialized)
            {
                if (!StatsHaveBeenReceived)
                {
                    return;   
                }
                if (!SteamUserStats.StoreStats())
                {
                     AdvLogger.LogWarning("Did not manage to store stats");
                }
                    
            }
        }

        /// <summary>
        /// Starts the request whose result arrives in OnStatsRecieved. It is also the target of the
        /// retry scheduled there.
        /// </summary>
        public static void RequestCurrent()
        {
            if (SteamWrapper.Initialized)
            {
                if (!SteamUserStats.RequestCurrentStats())
                {
                    AdvLogger.LogWarning("Did not manage to request current stats");
                }
            }
        }
        
        
    }

    
    
    
}
