/*
 * Validates one InstanceSpecification and gathers every problem it finds into a single
 * ErrorReturnHolder, which Check creates and passes to each rule method in turn. Check runs the
 * shared ID check first. It then runs the rules chosen by the header's InstanceType, and finally
 * the resource-zone, per-faction and victory-condition checks that apply to every type. Rules add
 * ErrorReturn entries instead of throwing. Many entries carry a Fix closure that captures the
 * objects it will change and runs only when invoked later, so it acts on the instance as it is
 * then, not as it was during the check. Some rules also read other instances through Planet.i and
 * faction names through FactionSpecifications.i.
 */
#region

using System;
using System.Linq;
using SeltaVel.Core.Faults;
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Planets.Map.Editors;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

#endregion

namespace SeltaVel.Ftd.Planets.Instances
{
    public class InstanceSpecificationChecker
    {
        /// <summary>
        /// Shared by every rule for message text, with each message passing a key plus a default
        /// text. It is assigned once in the static constructor, which runs before any static member
        /// of this class is used, so it is set before any rule reads it.
        /// </summary>
        public static ILocFile _locFile;

        static InstanceSpecificationChecker()
        {
            _locFile = Loc.GetFile("Planets_Instances_InstanceSpecificationChecker");
        }

        public static ErrorReturnHolder Check(InstanceSpecification I)
        {
            // Every rule appends to this one holder, and per-faction results from
            // InstanceFactionChecker are merged into it with Combine.
            var Output = new ErrorReturnHolder();

            //----------------------------------------------
            //Generic for all mission types
            OnlyOneUseOfId(Output, I);

            // Missions get the largest rule set. Campaign and Designer use Generic_OneSpawnPoint,
            // which also flags more than one spawn point, while missions use
            // Mission_AtLeastOneSpawnPoint, which flags only none.
            if (I.Header.Type == InstanceType.Mission)
            {
                Mission_AllForcesSpawnInPlay(Output, I);
                Mission_ParTimeNotZero(Output, I);
                Mission_OnePlayerFaction(Output, I);
                Mission_UniqueFactionMissionIndex(Output, I);
                Mission_AssignedToAFaction(Output, I);
                Mission_AtLeastOneSpawnPoint(Output, I);
            }
            else if (I.Header.Type == InstanceType.Campaign)
            {
                Generic_OneSpawnPoint(Output, I);
                Generic_OnePlayerFaction(Output, I);
                Campaign_EnemiesOutOfPlay(Output, I);
            }
            else if (I.Header.Type == InstanceType.Designer)
            {
                Generic_OneSpawnPoint(Output, I);
                Generic_OnePlayerFaction(Output, I);
            }
            else if (I.Header.Type == InstanceType.Multiplayer)
            {
                // Multiplayer only requires every force to start in play; player-faction and
                // spawn-point counts are not checked for it.
                Mission_AllForcesSpawnInPlay(Output, I);
            }

            //Other checks
            All_CheckResourceZones(Output, I);
            //Instance faction checks
            //---------------------------------
            I.Factions.Factions.ForEach(t => Output.Combine(InstanceFactionChecker.Check(t)));
            //---------------------------------
            VictoryConditionCheck(Output, I);
            //---------------------------------
            return Output;
        }

        /// <summary>
        /// Every partial condition must link to a group condition, where ObjectId.NoLinkage means
        /// unset. Full conditions are not checked for that link, but both kinds have their settings
        /// checked by ConditionSettingsChecker. One error is added per offending condition, so
        /// three unlinked partial conditions give three errors.
        /// </summary>
        public static void VictoryConditionCheck(ErrorReturnHolder e, InstanceSpecification I)
        {
            foreach (var c in I.VictoryConditions.PartialConditions)
            {
                ConditionSettingsChecker(e, c.Settings);

                if (c.GroupConditionId == ObjectId.NoLinkage)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_SetOne",
                            "A partial victory condition has no group condition set. You'll need to set one.")
                    });
                }
            }

            foreach (var c in I.VictoryConditions.FullConditions)
            {
                ConditionSettingsChecker(e, c.Settings);
            }
        }

        /// <summary>
        /// Only the four force-based condition types need a force. Each of them adds one error when
        /// ForceId is NoLinkage, and any other ConditionType adds nothing. The ifs are independent,
        /// but at most one can match because ConditionType holds a single value.
        /// </summary>
        public static void ConditionSettingsChecker(ErrorReturnHolder e, ConditionSettings c)
        {
            if (c.ConditionType == enumConditionType.captureforce)
            {
                if (c.ForceId == ObjectId.NoLinkage)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_VictoryConditionCaptureForce",
                            "A victory condition is set to CAPTURE FORCE but there is no force. You'll need to select a force.")
                    });
                }
            }

            if (c.ConditionType == enumConditionType.forcehealthbelow)
            {
                if (c.ForceId == ObjectId.NoLinkage)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_VictoryConditionForceHealthBelow",
                            "A victory condition is set to FORCE HEALTH BELOW but there is no force. You'll need to select a force.")
                    });
                }
            }

            if (c.ConditionType == enumConditionType.forceHealthAbove)
            {
                if (c.ForceId == ObjectId.NoLinkage)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_VictoryConditionForceHealthAbove",
                            "A victory condition is set to FORCE HEALTH ABOVE but there is no force. You'll need to select a force.")
                    });
                }
            }

            if (c.ConditionType == enumConditionType.noheartstone)
            {
                if (c.ForceId == ObjectId.NoLinkage)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_VictoryConditionNoHeartstone",
                            "A victory condition is set to NO HEARTSTONE but there is no force. You'll need to select a force.")
                    });
                }
            }
        }

        /// <summary>
        /// A zone whose Material.Maximum is exactly 0 is reported as empty. The Fix captures RZ,
        /// which is declared inside the loop, so each error randomises its own zone rather than the
        /// last one visited.
        /// </summary>
        public static void All_CheckResourceZones(ErrorReturnHolder e, InstanceSpecification I)
        {
            for (int idx = 0; idx < I.ResourceZones.ZoneCount; idx++)
            {
                var RZ = I.ResourceZones.Zones[idx];
                var test = RZ.Material.Maximum == 0;
                if (test)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Format("Error_EmptyResourceZone",
                            "Resource zone {0} contains no resource of any kind. Press fix to randomise the resource content of the zone, or change it manually.",
                            new object[] {RZ.Name}),
                        Fix = () => MapInstanceEditor_ResourceZones.RandomiseZone(RZ),
                        FixDescription = _locFile.Get("Error_EmptyResourceZone_Desc",
                            "Randomise the resource content and growth rate")
                    });
                }
            }
        }

        /// <summary>
        /// In campaigns, every force of an AI_General faction must start out of play, and factions
        /// with any other controller are skipped entirely. One error is raised per in-play force.
        /// Each error's Fix captures that force and changes only its State.
        /// </summary>
        public static void Campaign_EnemiesOutOfPlay(ErrorReturnHolder e, InstanceSpecification I)
        {
            // This loop reads the factions of the parameter I.
            foreach (var f in I.Factions.Factions)
            {
                if (f.eController == FactionController.AI_General)
                {
                    foreach (var fleet in f.Fleets.Fleets)
                    {
                        for (int idx = 0; idx < fleet.ForceCount; idx++)
                        {
                            var force = fleet.Forces[idx];
                            if (force.State == enumForceState.InPlay)
                            {
                                e.AddError(new ErrorReturn
                                {
                                    Description = _locFile.Format("Error_IsInPlay",
                                        "Force {0} (Fleet {1} (Faction {2})) is in play. Enemy forces should start as out of play in the campaign.",
                                        new object[] {force.Name, fleet.Name, f.FactionSpec.Name}),

                                    Fix = () => force.State = enumForceState.OutOfPlay,

                                    FixDescription = _locFile.Get("Error_IsInPlay_Desc",
                                        "Turn the force state to 'Out of play'")
                                });
                            }
                        }
                    }
                }
            }
        }

        public static void Mission_AssignedToAFaction(ErrorReturnHolder e, InstanceSpecification I)
        {
            // The mission counts as assigned only when the global FactionSpecifications lookup
            // returns a faction for the header's FactionId. A null result gives one error naming
            // the mission, with no Fix.
            var faction = FactionSpecifications.i.GetFaction(I.Header.MissionHeader.FactionId);
            if (faction == null)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Format("Error_MissionIsNotAssigned",
                        "Mission {0} is not assigned to a valid faction. Missions should be tied in to specific factions.",
                        new object[] {I.Header.Name})
                });
            }
        }

        /// <summary>
        /// Within one faction, each MissionIndex should belong to only one Mission instance on the
        /// planet. The instance being checked is excluded by matching Header.Id, so it never counts
        /// as its own duplicate, and any remaining match is an error.
        /// </summary>
        private static void Mission_UniqueFactionMissionIndex(ErrorReturnHolder e, InstanceSpecification I)
        {
            var facId = I.Header.MissionHeader.FactionId;
            var mission = I.Header.MissionHeader.MissionIndex;
            var id = I.Header.Id;

            var mi = Planet.i.GetInstancesByType(InstanceType.Mission);
            var dupe = mi.Instances.Where(t =>
                t.Header.Id != id &&
                t.Header.MissionHeader.FactionId == facId &&
                t.Header.MissionHeader.MissionIndex == mission
            ).ToList();

            var count = dupe.Count;
            string faction = FactionSpecifications.i.GetName(facId);

            string nameString = "";
            // Builds the list of duplicate names, each preceded by a space; duplicates named A and
            // B give " A B". The faction name and this list are built even when count is 0, but
            // they are only used when an error is added.
            dupe.ForEach(t => { nameString += " " + t.Header.Name; });

            if (count > 0)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Format("Error_MultipleMissionInstances",
                        "There are multiple mission instances for faction {0} mission index {1}. You should only have one. The duplicates are: {2} ",
                        new object[] {faction, mission, nameString})
                });
            }
        }

        /// <summary>
        /// Counts factions whose controller is FactionController.None, which these rules treat as
        /// the mark of a player-controlled faction. Exactly one is wanted, and 0 or more than 1
        /// each add one error. A Fix is offered only when the mission has a linked FactionId,
        /// because the Fix uses that faction as the player. Otherwise the message asks for the
        /// mission faction to be set first.
        /// </summary>
        private static void Mission_OnePlayerFaction(ErrorReturnHolder e, InstanceSpecification I)
        {
            try
            {
                var test = I.Factions.Factions.Where(t => t.eController == FactionController.None).Count();
                if (test == 0)
                {
                    if (I.Header.MissionHeader.FactionId != ObjectId.NoLinkage)
                    {
                        // The fix description names the faction as it is resolved during the
                        // check, while the Fix itself looks the faction up again in the instance's
                        // own faction list when clicked.
                        e.AddError(new ErrorReturn
                        {
                            Description = _locFile.Get("Error_NoPlayerFactions",
                                "There are no player controlled factions. This is a story mission so the most common choice is the faction whose story line the mission is on."),

                            Fix = () =>
                            {
                                // This Fix runs when clicked, not during the check. If the mission
                                // faction is not in the instance's faction list by then, nothing
                                // is changed.
                                var missionFaction = I.Factions.GetFaction(I.Header.MissionHeader.FactionId);
                                if (missionFaction != null)
                                    missionFaction.eController = FactionController.None;
                            },

                            FixDescription = _locFile.Format("Error_NoPlayerFactions_Desc",
                                "Make the playable faction the {0}",
                                new object[]
                                {
                                    FactionSpecifications.i.GetName(I.Header.MissionHeader
                                        .FactionId)
                                })
                        });
                    }
                    else
                    {
                        e.AddError(new ErrorReturn
                        {
                            Description = _locFile.Get("Error_NoPlayerFactionsAssigned",
                                "There are no player controlled factions. This is a story mission so the most common choice is the faction whose story line the mission is on, but your mission is not yet assigned to a valid faction. Fix that first and then options will present themselves to fix this issue.")
                        });
                    }
                }
                else if (test > 1)
                {
                    if (I.Header.MissionHeader.FactionId != ObjectId.NoLinkage)
                    {
                        e.AddError(new ErrorReturn
                        {
                            Description = _locFile.Get("Error_TooManyPlayerFactions",
                                "There is more than one player controlled faction. This is a story mission so the most common choice is the faction whose story line the mission is on."),

                            Fix = () =>
                            {
                                // The Fix demotes every faction to AI_General and then restores
                                // the mission faction to None, leaving exactly one player faction.
                                // Reversing those two steps would leave no player faction.
                                // Returning early when the mission faction is not in the list
                                // leaves every controller as it was, instead of making all
                                // factions AI.
                                var missionFaction = I.Factions.GetFaction(I.Header.MissionHeader.FactionId);
                                if (missionFaction == null)
                                    return;
                                I.Factions.Factions.ForEach(t =>
                                    t.eController = FactionController.AI_General);
                                missionFaction.eController =
                                    FactionController.None;
                            },

                            FixDescription = _locFile.Format("Error_TooManyPlayerFactions_Desc",
                                "Make the only playable faction the {0}",
                                new object[]
                                {
                                    FactionSpecifications.i.GetName(I.Header.MissionHeader
                                        .FactionId)
                                })
                        });
                    }
                    else
                    {
                        e.AddError(new ErrorReturn
                        {
                            Description = _locFile.Get("Error_TooManyPlayerFactionsUnassigned",
                                "There are too many player controlled factions. This is a story mission so the most common choice is the faction whose story line the mission is on, but your mission is not yet assigned to a valid faction. Fix that first and then options will present themselves to fix this issue.")
                        });
                    }
                }
            }
            catch (Exception excep)
            {
                // Any exception in this rule becomes an error rather than escaping Check, so the
                // later rules still run. The exception's message is captured for the Fix to send.
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_ThrownWhilstCheckingMission",
                        "An exception was thrown whilst checking an InstanceSpecification in the function Mission_OnePlayerFaction. Please inform the developer by clicking fix"),
                    Fix = () =>
                        EmailDeveloper.SendEmail("InstanceSpecificationChecker.Mission_OnePlayerFaction",
                            "Exception caught: " + excep.Message),
                    FixDescription = _locFile.Get("Error_ThrownWhilstCheckingMission_Desc",
                        "Automatically email the developer (from an FtD mailbox) a report this exception. Just click here.")
                });
            }
        }

        /// <summary>
        /// Uses the same player-faction count as Mission_OnePlayerFaction, for campaign and
        /// designer instances. With no mission faction to fall back on, neither error offers a Fix.
        /// </summary>
        private static void Generic_OnePlayerFaction(ErrorReturnHolder e, InstanceSpecification I)
        {
            try
            {
                var test = I.Factions.Factions.Where(t => t.eController == FactionController.None).Count();
                if (test == 0)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_NoPlayerFactions2",
                            "There are no player controlled factions. There should be one.")
                    });
                }

                else if (test > 1)
                {
                    e.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_TooManyPlayerFactions2",
                            "There are too many player controlled factions. There should be one and only one.")
                    });
                }
            }
            catch (Exception excep)
            {
                // As in the mission rule, a thrown exception is turned into an error, so Check
                // carries on with the remaining rules.
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_ThrownWhilstCheckingGeneric",
                        "An exception was thrown whilst checking an InstanceSpecification in the function Generic_OnePlayerFaction. Please inform the developer by clicking fix"),
                    Fix = () =>
                        EmailDeveloper.SendEmail("InstanceSpecificationChecker.Generic_OnePlayerFaction",
                            "Exception caught: " + excep.Message),
                    FixDescription = _locFile.Get("Error_ThrownWhilstCheckingGeneric_Desc",
                        "Automatically email the developer (from an FtD mailbox) a report this exception. Just click here.")
                });
            }
        }


        /// <summary>
        /// Counts instances with this Header.Id in the Mission, Campaign and Multiplayer lists
        /// only. The checked instance normally matches itself, so a total of 1 is expected and
        /// anything above that means the ID is shared. For example, the same ID on one Mission and
        /// one Campaign instance gives 2 and one error.
        /// </summary>
        private static void OnlyOneUseOfId(ErrorReturnHolder e, InstanceSpecification I)
        {
            int count = 0;
            count += Planet.i.GetInstancesByType(InstanceType.Mission).Instances.Where(t => t.Header.Id == I.Header.Id).Count();
            count += Planet.i.GetInstancesByType(InstanceType.Campaign).Instances.Where(t => t.Header.Id == I.Header.Id).Count();
            count += Planet.i.GetInstancesByType(InstanceType.Multiplayer).Instances.Where(t => t.Header.Id == I.Header.Id).Count();

            if (count > 1)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Format("Error_IdOfInstanceIsShared",
                        "The ID of instance {0} is shared by another instance. For reference, the ID is {1}. Report this problem to the developer by clicking below.",
                        new object[] {I.Header.Name, I.Header.Id.ToString()}),

                    Fix = () => EmailDeveloper.SendEmail("InstanceSpecificationChecker.OnlyOneUseOfId",
                        "Exception caught"),

                    FixDescription = _locFile.Get("Error_IdOfInstanceIsShared_Desc",
                        "Automatically email the developer (from an FtD mailbox) a report this exception. Just click here.")
                });
            }
        }

        /// <summary>
        /// Only a par time of exactly zero is flagged. The Fix writes 120, which matches its
        /// description of 2 minutes.
        /// </summary>
        private static void Mission_ParTimeNotZero(ErrorReturnHolder e, InstanceSpecification I)
        {
            if (I.Header.CommonSettings.ParTime == 0)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_ParTime",
                        "The par time for the mission is 0 which means achieving a score will be impossible."),

                    Fix = () => { I.Header.CommonSettings.ParTime = 120; },
                    FixDescription = _locFile.Get("Error_ParTime_Desc",
                        "Click to set the par time to 2 minutes. You can change the Par time in the mission panel on the Instance Select GUI of the Planet Editor.")
                });
            }
        }

        private static void Mission_AtLeastOneSpawnPoint(ErrorReturnHolder e, InstanceSpecification I)
        {
            // With no faction to pick there is nothing to check here; Mission_OnePlayerFaction
            // reports that case.
            var playerFaction = I.GetFirstActivePlayerFaction(true);
            // Only zero spawn points is flagged here; several spawn points on the player faction
            // are allowed in missions.
            if (playerFaction != null && playerFaction.Players.SpawnPointCount == 0)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_NoSpawnPoints",
                        "Missions should have at least one spawn point on the play-able faction, you must fix this.")
                });
            }
        }

        /// <summary>
        /// Campaign and designer instances want exactly one spawn point on the first active player
        /// faction, and more than one or none each add one error. With no such faction the rule
        /// returns early, leaving that case to Generic_OnePlayerFaction.
        /// GetFirstActivePlayerFaction(true) is called again each time instead of being stored, so
        /// the Fix acts on whichever faction it returns when clicked.
        /// </summary>
        private static void Generic_OneSpawnPoint(ErrorReturnHolder e, InstanceSpecification I)
        {
            if (I.GetFirstActivePlayerFaction(true) == null)
                return;
            if (I.GetFirstActivePlayerFaction(true).Players.SpawnPointCount > 1)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_ToomanySpawnPoints",
                        "Campaigns should only have one spawn point. If you have more than one only the first will be usable."),

                    Fix = () =>
                    {
                        // The first spawn point is read before Clear, since Clear would discard
                        // it. Re-adding it leaves a list holding just that one point.
                        var sp = I.GetFirstActivePlayerFaction(true).Players.SpawnPoints[0];
                        I.GetFirstActivePlayerFaction(true).Players.SpawnPoints.Clear();
                        I.GetFirstActivePlayerFaction(true).Players.SpawnPoints.Add(sp);
                    },

                    FixDescription = _locFile.Format("Error_OneSpawnPoint_Desc",
                        "Click to remove all but the first spawn point for the faction {0}",
                        new object[] {I.GetFirstActivePlayerFaction(true).FactionSpec.Name})
                });
            }
            else if (I.GetFirstActivePlayerFaction(true).Players.SpawnPointCount == 0)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_NoSpawnPoints2",
                        "Campaigns should have one spawn point. You have created none.")
                });
            }
        }

        /// <summary>
        /// Used by both Mission and Multiplayer instances: every force across all factions must
        /// start InPlay, with one error and Fix per OutOfPlay force. Forces in any other state are
        /// not reported. force is declared inside the loop body, so each Fix closure changes its
        /// own force rather than the one at the final index.
        /// </summary>
        private static void Mission_AllForcesSpawnInPlay(ErrorReturnHolder e, InstanceSpecification I)
        {
            try
            {
                var forces = I.Factions.AllForces();
                for (int i = 0; i < forces.Count; i++)
                {
                    var force = forces[i];
                    if (force.State == enumForceState.OutOfPlay)
                    {
                        e.AddError(new ErrorReturn
                        {
                            Description = _locFile.Format("Error_SpawnOutOfPlay",
                                "A force ({0})({1}) is set to spawn out of play in a Mission instance. In missions all forces spawn in play.",
                                new object[]
                                {
                                    force.Name, FactionSpecifications.i.GetName(force.FactionId)
                                }),

                            Fix = () => force.State = enumForceState.InPlay,

                            FixDescription = _locFile.Get("Error_SpawnOutOfPlay_Desc", "Swap the force to 'In Play'")
                        });
                    }
                }
            }
            catch (Exception excep)
            {
                // An exception while reading the forces becomes a single error. Errors already
                // added for earlier forces stay in the holder.
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_ThrownWhilstCheckingMission2",
                        "An exception was thrown whilst checking an InstanceSpecification in the function Mission_AllForcesSpawnInPlay. Please inform the developer by clicking fix"),
                    Fix = () =>
                        EmailDeveloper.SendEmail("InstanceSpecificationChecker.Mission_AllForcesSpawnInPlay",
                            "Exception caught: " + excep.Message),
                    FixDescription = _locFile.Get("Error_ThrownWhilstCheckingMission2_Desc",
                        "Automatically email the developer (from an FtD mailbox) a report this exception. Just click here.")
                });
            }
        }
    }
}
