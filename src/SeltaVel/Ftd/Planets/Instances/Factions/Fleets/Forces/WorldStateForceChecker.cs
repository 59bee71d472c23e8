/*
 * Validates one WorldStateForce against its design, faction, fleet, terrain and mandate, and
 * collects every problem it finds instead of stopping at the first. Check runs a fixed sequence of
 * independent tests and adds one ErrorReturn to a single ErrorReturnHolder for each failure. Some
 * errors carry a Fix delegate and a FixDescription, and others carry only a Description. The Fix
 * delegates capture the force and the design or fleet looked up for it, so nothing changes until a
 * caller runs one. Lookups go through WorldSpecificationFactionDesigns, FactionSpecifications.i
 * and InstanceSpecification.i, so those must be available before Check is called.
 */
namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces
{
    using System.Linq;
    using SeltaVel.Core.Faults.ContentChecking;
    using SeltaVel.Core.Faults;
    using SeltaVel.Core.Help;
    using SeltaVel.Ftd.Planets.Factions;
    using SeltaVel.Ftd.Planets.Factions.Designs;
    using SeltaVel.Ftd.Terrain;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using UnityEngine;

    /// <summary>
    /// Holds only the static Check method and the shared localisation file, so no state is kept
    /// between calls.
    /// </summary>
    public class WorldStateForceChecker
    {
        /// <summary>
        /// Shared localisation file. Each message below passes a key and an English fallback text,
        /// and Format fills the {n} placeholders from the arguments that follow.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Factions_Fleets_WorldStateForceChecker");

        /// <summary>
        /// Returns a holder with zero or more errors, and an empty holder means every test passed.
        /// The force itself changes only if a returned Fix is run later.
        /// </summary>
        public static ErrorReturnHolder Check(WorldStateForce f)
        {
            var issue = new ErrorReturnHolder();

            //TooFarFromFleetCheck
            if (f.PositionInFleet.magnitude > CampaignConstants.forceMaxDistanceFromFleet)
            {
                // PositionInFleet is an offset from the fleet, so its magnitude is the distance
                // from the fleet. The fix clamps it to 90% of the limit so the force ends up
                // inside the limit rather than on it. For example, a limit of 1000 m would pull
                // the force in to 900 m.
                issue.AddError(new ErrorReturn
                {
                    Description =
                        _locFile.Format("Error_TooFarFromFleet",
                            "{0} is too far from the fleet ({1}m). The maximum distance from the fleet is {2}m",f.Name, Mathf.Round(f.PositionInFleet.magnitude),
                            CampaignConstants.forceMaxDistanceFromFleet),
                    Fix = () => f.PositionInFleet = Vectors.UpperLimitOnDistance(f.PositionInFleet, CampaignConstants.forceMaxDistanceFromFleet * .9f),
                    FixDescription =
                        _locFile.Format("Error_TooFarFromFleet_Desc","Pull the force closer to the fleet so that it is only {0}m away", CampaignConstants.forceMaxDistanceFromFleet * .9f)
                });
            }

            // Looked up once and reused by the type checks, the linkage check and the captured fix
            // delegates below. It may be null, so each branch that reads it tests it first.
            var design = WorldSpecificationFactionDesigns.GetDesignOfFaction(f.DesignId);
            // more design based error conditions (need to worry about whether design is null!)
            if (f.ConstructableType == enumConstructableTypes.unknown && design != null)
            {
                // An unknown type with an existing design is reported apart from a plain mismatch.
                // Both fixes copy the constructable type from the design and also send a report
                // through EmailDeveloper when run.
                issue.AddError(new ErrorReturn
                {
                    Description = _locFile.Format("Error_ConstructableTypeUnknown","Force {0} is of constructable type unknown but a valid design exists. The game should pick up the constructable type from the design so click to email the developer and fix the issue.",f.Name),
                    Fix = () =>
                    {
                        f.ConstructableType = design.ConstructableType;
                        EmailDeveloper.SendEmail("WorldStateForce f.ConstructableType == enumConstructableTypes.unknown && design != null", "Body");
                    },
                    FixDescription = _locFile.Get("Error_ConstructableTypeUnknown_Desc","Automatically email the developer (from an FtD mailbox) a report this exception. Just click here",true)
                });
            }
            else if (design != null)
            {
                // This branch is reached only when the force's type is something other than
                // unknown, so it flags a real disagreement between the force and its design.
                if (design.ConstructableType != f.ConstructableType)
                {
                    issue.AddError(new ErrorReturn
                    {
                        Description = _locFile.Format("Error_ForceIsOfDifferentType","Force {0} is of different type to the design specified for it.",f.Name),
                        Fix = () =>
                        {
                            f.ConstructableType = design.ConstructableType;
                            EmailDeveloper.SendEmail("WorldStateForce design.ConstructableType != f.ConstructableType", "Body");
                        },
                        FixDescription = _locFile.Get("Error_ForceIsOfDifferentType_Desc","Automatically email the developer (from an FtD mailbox) a report this exception. Just click here",true)
                    });
                }
            }

            //no design error
            if (f.DesignId == null)
            {
                // A force with no DesignId gets an error with no Fix or FixDescription, so no
                // automatic repair is offered.
                issue.AddError(new ErrorReturn
                {
                    Description = _locFile.Format("Error_ForceWithNoLinkedDesign","There is a force (ID:{0}) with no linked design at all. These is no fix for this at present.",f.Id)
                });
    
            }
            else
            {
                //looking at the design ID, we should check the faction linked is not deleted!
                var f2 = FactionSpecifications.i.GetFaction(f.DesignId.FactionId);
                // A missing faction is tested before a missing design. A force whose faction is
                // gone therefore gets the deleted-faction error rather than the generic linkage
                // error.
                if (f2 == null)
                {
                    issue.AddError(new ErrorReturn
                    {
                        Description = _locFile.Format("Error_DesignBelongsToDeletedFaction","There is a force (ID:{0}) whos design belongs to a deleted faction. The solution is to delete the force or change the design.",f.Id),
                    });
    
                }//the below line can also be used to double check whether the design specification is valid but if i place it first the other errors get ignored
                else if (design == null)
                {
                    // Reached when the faction exists but GetDesignOfFaction found no design for
                    // this DesignId.
                    issue.AddError(new ErrorReturn
                    {
                        Description = _locFile.Format("Error_DesignLinkageNotValid","There is a force (ID:{0}) whos design linkage is not valid. The solution is to pick a valid design linkage for that force.",f.Id),
                    });
    
                }
            }

            //no name
            if (string.IsNullOrEmpty(f.Name))
            {
                // The fix names the force after its design. It looks the design up again when run
                // rather than reusing the earlier result.
                issue.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_ForceWithNoName","There is a force with no name. Generally forces have the name of the design they are using, or a custom name can be used.",true),
                    Fix = () => f.Name = WorldSpecificationFactionDesigns.GetDesignOfFaction(f.DesignId).Name,
                    FixDescription = _locFile.Get("Error_ForceWithNoName_Desc","Give the force the name of the design it is using. This won't work if there is a preceeding error about the force not having a design assigned!",true)
                });
    
            }
            //no id
            if (f.Id.Id == -1)
            {
                // An Id value of -1 is flagged. The fix replaces the whole ObjectId with new
                // ObjectId(true), the same constructor used elsewhere to issue fresh IDs.
                issue.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_ForceIdIs-1","There is a force whos Id is -1. Report this problem to the developer.",true),
                    Fix = () => f.Id = new SeltaVel.Core.Id.ObjectId(true),
                    FixDescription = _locFile.Get("Error_ForceIdIs-1_Desc","Take out a new Id for this force.",true)
                });
    
            }

            // A null result means FleetId names no fleet, and the search below then tries to
            // repair it. Otherwise the fleet is used for the ground-level test.
            var fleet = InstanceSpecification.i.Factions.GetFleet(f.FleetId);

            //no fleet with that ID
            if (fleet == null)
            {
                // Every fleet is scanned for one whose Forces list holds a force with this force's
                // Id, and the first such fleet wins. This lets a stale FleetId be repaired from
                // the fleet that actually contains the force.
                var allFleets = InstanceSpecification.i.Factions.AllFleets();

                //search for the fleet with a force that matches this!

                var bestFleet = allFleets.FirstOrDefault(t => t.Forces.FirstOrDefault(_t => _t.Id == f.Id) != null);
                if (bestFleet != null)
                {
                    issue.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_ForceFleetIDIncorrectButParentFound","There is a force whos FleetId was recorded incorrectly. The appropriate parent fleet has been found however.",true),
                        Fix = () => f.FleetId = bestFleet.Id,
                        FixDescription = _locFile.Format("Error_ForceFleetIDIncorrectButParentFound_Desc","Assign this force ({0}) to the fleet called {1}",f.Name,bestFleet.Name),
                    });
    
                }
                else
                {
                    // No fleet contains the force, so the error has no fix.
                    issue.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_ForceFleetIDIncorrectCouldntFindParent","There is a force whos FleetId was recorded incorrectly. The appropriate parent fleet could not be found. Report this problem to the developer.",true)
                    });
    
                }
            }
            else
            {
                //sits below ground?
                var globalPos = Transforms.LocalToGlobal(f.PositionInFleet, fleet.Position, fleet.Rotation);

                // globalPos is the fleet-relative offset turned into a world position using the
                // fleet's position and rotation. The terrain height is then sampled at that point.
                var alt = StaticTerrainAltitude.AltitudeForUniversalPosition(globalPos);

                // The test is strictly below, so a force exactly at terrain altitude passes. This
                // error has no fix.
                if (globalPos.y < alt)
                {
                    issue.AddError(new ErrorReturn
                    {
                        Description = string.Format(_locFile.Get("Error_IsBelowGroundLevel","There is a force ({0}) in a fleet ({1}) who is below ground level.",true),f.Name,fleet.Name),
                    });
    
                }
            }

            //mandate of the force should be related to the faction, at present it can be a gui issue that
            if (f.Mandate != enumForceMandate.prescribed)
            {
                // Only forces whose mandate is not prescribed are tested. If the faction cannot be
                // found, no error is raised.
                var faction = InstanceSpecification.i.Factions.GetFaction(f.FactionId);
                if (faction != null)
                {
                    // Any controller other than FactionController.None triggers the error, and the
                    // fix resets the mandate to prescribed.
                    if (faction.eController != FactionController.None)
                    {
                        issue.AddError(new ErrorReturn
                        {
                            Description = string.Format(_locFile.Get("Error_HasMandateButNotInPlayerFaction","Force ({0}) has a mandate other than prescribed but is not in a player playable faction.",true),f.Name),
                            Fix = () => f.Mandate = enumForceMandate.prescribed,
                            FixDescription = _locFile.Get("Error_HasMandateButNotInPlayerFaction_Desc","Set the mandate to prescribed",true)
                    });
    
                    }
                }
            }
            // Every test has run by this point whatever failed earlier, so one force can return
            // several errors at once.
            return issue;
        }
    }

}
