/*
 * Runs the periodic clean-up check for one main construct. It samples health, block count,
 * altitude, recent repairs, faction control, tractor beams and AI state, then works through a
 * fixed priority list of clean-up rules taken from the shared instance settings. The first rule
 * that matches puts a warning with a countdown on the construct, and when nothing matches the
 * warning is cleared. During the first 10 seconds after spawn the warning is always cleared. Once
 * the warning's time till deletion reaches zero, a non-client calls DisposeOf, which scraps the
 * construct either into a dead blueprint or outright.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Constructs.Modules.Main.Docking;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;

public static class EnemyConstructableStateChecker
{
    /// <summary>
    /// Loaded once when the class is first used. Every warning text below is looked up in it by
    /// key, with English text passed alongside each key.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Campaign_StateChecking_EnemyConstructableStateChecker");

    /// <summary>
    /// Returns true only when this call started disposal of C. Clients, constructs still counting
    /// down and constructs with no warning all return false.
    /// </summary>
    public static bool Initialise(MainConstruct C)
    {
        float   fraction                          = C.AllBasics.GetFractionAliveBlocksIncludingSubConstructables();
        float   massY                             = C.PartPhysicsRestricted.TotalMassInterface.GCOM.y;
        bool    isProtected                       = C.GetTeamProtected();
        // True when external repairs arrived within the last 8 seconds. When the
        // SustainedByRepairs setting is also on, each damage rule below except heartstone and
        // out-of-control uses the sustained-by-repairs state and countdown instead.
        bool    hasReceivedExternalRepairsInTimer = C.RepairsRestricted.HasReceivedExternalRepairsInTimeWindow(8f);
        float   tSinceSpawn                       = C.SpawnTime.Since;
        int     numberOfAliveBlocks               = C.AllBasics.GetNumberAliveBlocksIncludingSubConstructables();
        float   CoMAlititude                      = C.AltitudeOfComAboveSeaWaveLevel;

        bool possible_onSpawnTractorBeam = false;

        // Stays false unless a tractor beam is targeting C, reports that it is tractoring C and is
        // switched on. A true value exempts C from the AI-dead rule.
        if (C.DockingRestricted.TractorBeamTargettingUs != null)
        {
            possible_onSpawnTractorBeam = C.DockingRestricted.TractorBeamTargettingUs.AmIBeingTractored(C) &&
                                          C.DockingRestricted.TractorBeamTargettingUs.IsOn();
        }

        bool isADrone = C.GetForce().MothershipAndDrone.IsDrone;

        float fleeingMetric = C.Supression.GetFleeingMetric();


        InstanceFaction faction = InstanceSpecification.i.Factions.GetFaction(C.GetTeam());
        ConstructableCleanUpSettings constructableCleanUpSettings
          = InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUpSettings;

        ConstructableCleanUp cleanUpSettings = InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp;
            
        AiNodeSet      analyser       = C.NodeSets.AiNodes;
        bool           outOfControl   = analyser.OutOfControl(out float salientNormal);
        bool           controlledByAi = false;




        if (faction != null)
        {
            // True only when the team's faction has controller None. A failed lookup logs an error
            // and leaves it false, so the AI-dead, enemy-territory and out-of-control rules can
            // still apply.
            controlledByAi = (faction.eController == FactionController.None);
        }
        else
        {
            AdvLogger.LogError("We tried to get a faction for a team in EnemyConstructableStateChecker but failed");
            controlledByAi = false;
        }

        // Any stored heartstone block counts. This matters only when the clean-up mode is
        // AllHeartStone.
        bool hasHeartstone = C.iBlockTypeStorage.HeartstoneStore.Count > 0;


        MapBoardSection section          = C.GetBoardSection();
        // A construct that is on no board section falls back to the no-linkage id for the owner
        // comparison below.
        ObjectId        islandController = section?.FactionOwnedBy ?? ObjectId.AnIdWithNoLinkage;

        // Grace period: for under 10 seconds after spawn no rule is evaluated and any existing
        // warning is cleared.
        if (tSinceSpawn < 10)
        {
            C.Warning.NullWarning();
        }
        else
        {
            // Rules are tried in this order and only the first match sets a warning: sinking, too
            // damaged, too few blocks, enemy territory, AI dead, no heartstone, out of control.
            // Sinking needs health below the sinking fraction and the centre of mass below the
            // sinking altitude.
            if (constructableCleanUpSettings.BelowAndSinking &&
                fraction < constructableCleanUpSettings.BelowAndSinkingHealthFraction &&
                CoMAlititude < constructableCleanUpSettings.BelowAndSinkingAltitude)
            {
                if (constructableCleanUpSettings.SustainedByRepairs && hasReceivedExternalRepairsInTimer)
                {
                    // The fraction is shown as a percentage, so 0.3 fills {0} as 30. The literal
                    // "{0}" fills {1}, which leaves a {0} placeholder in the text, matching the
                    // countdown slot in the other messages.
                    C.Warning.MakeWarning(StateCheck.SustainedByRepairs, _locFile.Format("String_HealthBelow%Sustained", "Health below {0}%, and sinking [sustained by repairs] [{1}s]",
                                                                                          constructableCleanUpSettings.BelowAndSinkingHealthFraction * 100,
                                                                                          "{0}"),
                                          constructableCleanUpSettings.SustainedByRepairsTime);
                }
                else
                {
                    // Unsustained warnings here and in the next four rules use a 10 second
                    // countdown.
                    C.Warning.MakeWarning(StateCheck.DamagedAndSunk,
                                          _locFile.Format("String_HealthBelow%", "Health below {0}%, and sinking [{1}s]",
                                                          constructableCleanUpSettings.BelowAndSinkingHealthFraction * 100, "{0}"),
                                          10);
                }
            }
            else if (constructableCleanUpSettings.TooDamaged && fraction < constructableCleanUpSettings.TooDamagedHealthFraction)
            {
                if (constructableCleanUpSettings.SustainedByRepairs && hasReceivedExternalRepairsInTimer)
                {
                    C.Warning.MakeWarning(StateCheck.SustainedByRepairs, _locFile.Get("String_TooDamagedSustained", "Too damaged [sustained by repairs] [{0}s]"),
                                          constructableCleanUpSettings.SustainedByRepairsTime);
                }
                else
                {
                    C.Warning.MakeWarning(StateCheck.DamageThresholdReached, _locFile.Get("String_TooDamaged", "Too damaged [{0}s]"), 10);
                }
            }
            else if (constructableCleanUpSettings.TooFewBlocks && numberOfAliveBlocks < constructableCleanUpSettings.TooFewBlocksCount && !isADrone)
            {
                // Reached only for non-drones whose alive block count, sub-constructs included, is
                // under the configured count. For example, 5 alive against a count of 10 matches.
                if (constructableCleanUpSettings.SustainedByRepairs && hasReceivedExternalRepairsInTimer)
                {
                    C.Warning.MakeWarning(StateCheck.SustainedByRepairs, _locFile.Get("String_BlocksAliveSustained", "Too few blocks alive [sustained by repairs] [{0}s]"),
                                          constructableCleanUpSettings.SustainedByRepairsTime);
                }
                else
                {
                    C.Warning.MakeWarning(StateCheck.TooFewBlocksAlive, _locFile.Get("String_BlocksAlive", "Too few blocks alive [{0}s]"), 10);
                }
            }
            else if (constructableCleanUpSettings.DamagedInEnemyTerritory && islandController == GAME_STATE.MyTeam &&
                     tSinceSpawn      > constructableCleanUpSettings.DamagedInEnemyTerritorySecondsPerHealthFraction * fraction && !controlledByAi
            )
            {
                // Matches when C's board section is owned by the local team, controlledByAi is
                // false and time since spawn exceeds seconds-per-fraction times health fraction.
                // With settings of 600 and a fraction of 0.25, C must be more than 150 seconds
                // old.
                if (constructableCleanUpSettings.SustainedByRepairs && hasReceivedExternalRepairsInTimer)
                {
                    C.Warning.MakeWarning(StateCheck.SustainedByRepairs,
                                          _locFile.Get("String_DamagedInEnemyTerritorySustained", "Damaged in enemy territory [sustained by repairs] [{0}s]"),
                                          constructableCleanUpSettings.SustainedByRepairsTime);
                }
                else
                {
                    C.Warning.MakeWarning(StateCheck.DamagedInEnemyTerritory, _locFile.Get("String_DamagedInEnemyTerritory", "Damaged in enemy territory [{0}s]"), 10);
                }
            }
            else if (constructableCleanUpSettings.AIDead && isProtected == false && controlledByAi == false && possible_onSpawnTractorBeam == false)
            {
                // Reached when the AIDead setting is on and C is not team protected, not
                // controlledByAi and not held by an active tractor beam. The unsustained warning
                // state used is NotProtected.
                if (constructableCleanUpSettings.SustainedByRepairs && hasReceivedExternalRepairsInTimer)
                {
                    C.Warning.MakeWarning(StateCheck.SustainedByRepairs, _locFile.Get("String_AiDeadSustained", "AI dead [sustained by repairs] [{0}s]"),
                                          constructableCleanUpSettings.SustainedByRepairsTime);
                }
                else
                {
                    C.Warning.MakeWarning(StateCheck.NotProtected, _locFile.Get("String_AiDead", "AI dead [{0}s]"), 10);
                }
            }
            else if (cleanUpSettings == ConstructableCleanUp.AllHeartStone && hasHeartstone == false)
            {
                // There is no repairs override here. Any heartstone block avoids this warning.
                C.Warning.MakeWarning(StateCheck.NoHeartstone, _locFile.Get("String_NoHeartstone", "No heartstone! [{0}s]"), 10);
            }
            else if (constructableCleanUpSettings.OutOfControl && controlledByAi == false && outOfControl)
            {
                // The out-of-control rule gets a 20 second countdown instead of 10, and has no
                // repairs override.
                C.Warning.MakeWarning(StateCheck.OutOfControl, _locFile.Get("String_OutOfControl", "Out of control! [{0}s]"), 20);
            }
            else
            {
                // No rule matched, so any previous warning is cleared.
                C.Warning.NullWarning();
            }
        }


        if (C.Warning.State != StateCheck.Okay)
        {
            // Deletion happens only once the warning's TimeTillDeletion is zero or below, and only
            // on a non-client. Clients never dispose here.
            if (C.Warning.TimeTillDeletion <= 0)
            {
                if (Net.IsClient == false)
                {
                    // controlledByAi is passed as the playerTeam flag, which picks a dead
                    // blueprint in campaigns.
                    DisposeOf(C, controlledByAi);
                    return true;
                }
            }
        }

        return false;
    }


    #region Construct Utilities


    // Misc utilities
    public static void DisposeOf(MainConstruct C, bool playerTeam)
    {
        // Acts only when C is normal, frozen or dead. Any other state leaves C untouched.
        if (!(C.State != enumConstructableState.normal && C.State != enumConstructableState.frozen) ||
            C.State == enumConstructableState.dead)
        {
            // With playerTeam set in any campaign the scrap leaves a dead blueprint; otherwise the
            // construct is destroyed. Both scraps use dump type Dump.
            if (playerTeam && InstanceSpecification.i.Header.IsAnyCampaign)
            {
                C.Scrapping.StartScrap(enumScrapType.makedeadblueprint, enumDumpType.Dump);
            }
            else
            {
                C.Scrapping.StartScrap(enumScrapType.destroy, enumDumpType.Dump);
            
            }
        }
    }

    #endregion
}
