/*
 * Collects the map editor's problems for one fleet into one ErrorReturnHolder. It checks the fleet
 * id and its faction first, then whether a generic fleet has forces, then whether a special
 * fleet's link, blueprints and forces hold up, and finally appends each force's own check. Some
 * errors carry a Fix delegate that changes the fleet through the fleet editor when it is run.
 * Problems without a fix, such as a missing id or a deleted faction, are only reported.
 */
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.FromTheDepths.Planets.Map.Editors;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
    public class WorldStateFleetChecker
    {
        public static ILocFile _locFile = Loc.GetFile("Factions_Fleets_WorldStateFleetChecker");

        public static ErrorReturnHolder Check(WorldStateFleet F)
        {
            ErrorReturnHolder erh = new ErrorReturnHolder();

            // A null Id skips the faction lookup, which would otherwise dereference it.
            if (F.Id == null)
            {
                erh.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_NoIndexIdentifier", "There is a fleet without a faction&fleet index identfier code. This fleet will need to be deleted.")
                });
            }
            else
            {
                FactionSpecificationFaction faction = FactionSpecifications.i.GetFaction(F.Id.FactionId);

                if (faction == null)
                {
                    erh.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_FleetHasDeletedFactionID", "There is a fleet that has the faction Id of a deleted faction. This fleet will have to be deleted.")
                    });
                }
            }

            // Generic and special fleets are checked in separate branches; an empty special fleet
            // is reported further down with its own fix.
            if (!F.IsSpecial)
            {
                if (F.ForceCount == 0)
                {
                    erh.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_HasNoForces", "There is a non-special fleet that has no forces in it. If the game were to start it would be immediately destroyed."),
                        Fix = () => MapInstanceEditor_FactionFleets.AddGenericForceToFleet(F),
                        FixDescription = _locFile.Get("Error_HasNoForces_Desc", "Add a force to this fleet, that you will then be able to customise")
                    });
                }
            }

            if (F.IsSpecial)
            {
                // Special Fleet
                WorldSpecificationSpecialFleet specialSpec = WorldSpecificationFactionSpecialFleets.GetSpecialFleetOfFaction(F.SpecialFleetId);

                // A broken special link is fixed by clearing it to NoLinkage, which turns the
                // fleet generic without touching its forces.
                if (specialSpec == null)
                {
                    erh.AddError(new ErrorReturn
                    {
                        Description = _locFile.Get("Error_LinksToNonExistentSpec", "The fleet tries to link to a special fleet specification that does not exist."),
                        Fix = () => { F.SpecialFleetId = FactionObjectId.NoLinkage; },
                        FixDescription = _locFile.Get("Error_LinksToNonExistentSpec_Desc", "Remove the failed linkage to a special fleet and make the fleet generic. Other than removing the linkage the fleet should not change.")
                    });
                }
                else
                {
                    // A special fleet with no blueprints is reported without a fix, and the
                    // empty-forces check is skipped for it.
                    if (specialSpec.BlueprintCount == 0)
                    {
                        erh.AddError(new ErrorReturn
                        {
                            Description = _locFile.Get("Error_HasNoBlueprints", "The fleet links to a special fleet that has no blueprints specified for it. This is an error- adjust the special fleet to have at least one blueprint.")
                        });
                    }
                    else if (F.ForceCount == 0)
                    {
                        erh.AddError(new ErrorReturn
                        {
                            Description = _locFile.Get("Error_HasNoForcesInSafe", "There is a special fleet that has no forces in it."),
                            Fix = () =>
                            {
                                // When the special fleet needs an exact number of forces, no
                                // generic force is added; only the refresh through
                                // SpecialFleetChoiceMade runs.
                                if (!specialSpec.ExactNumberOfForces)
                                {
                                    MapInstanceEditor_FactionFleets.AddGenericForceToFleet(F);
                                }

                                MapInstanceEditor_FactionFleets.SpecialFleetChoiceMade(F);
                            },
                            FixDescription = _locFile.Get("Error_HasNoForcesInSafe_Desc", "Add a force to the special fleet (if allowed) and then refresh the fleet (causing it to adopt the special fleet spec once again)")
                        });
                    }
                }
            }

            // Each force's problems are appended to this fleet's holder, so one check reports the
            // whole fleet.
            foreach (WorldStateForce f in F.Forces)
            {
                erh.Combine(WorldStateForceChecker.Check(f));
            }

            return erh;
        }
    }
}
