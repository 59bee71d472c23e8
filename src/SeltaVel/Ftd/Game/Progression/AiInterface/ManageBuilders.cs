/*
 * Brings the strategic AI's view of what can be built up to date with the game. First, every
 * team's inventory gets one item per faction design that may spawn in the campaign. Each item gets
 * its cost, strength and movement data, its buildable flag and its spawn weighting. Then every
 * non-deleted HQ fleet gets a builder unit, with its buildable item list filled from that
 * inventory. Both stages use mark-and-sweep. Inventory items are reset to not needed and flagged
 * again when seen. Builders are marked unused, flagged Updated when refreshed, and the unused ones
 * are removed at the end. The inventories must be updated before the builders, because builders
 * copy each item's Buildable flag.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.StrategicAi.Building;
using SeltaVel.StrategicAi.Combat;
using SeltaVel.StrategicAi.Storage;
using SeltaVel.StrategicAi.Teams;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
    public static class ManageBuilders
    {
        /// <summary>
        /// The order of the steps matters. MarkAllAsUnused must come before the HQ loop and
        /// RemoveUnused after it, or live builders would be dropped or stale ones kept.
        /// </summary>
        public static void UpdateBuilderUnits(TeamStore teams, AllWorkerStore workerStore, AllBuildersStore builderStore, FactionSpecifications factionSpecifications, FleetManager fleetManager)
        {
            foreach (Team team in teams.Teams)
            {
                // Each team's Id is used to look up its faction specification.
                FactionSpecificationFaction faction = factionSpecifications.GetFaction(team.Id);
                UpdateTeamInventory(team.Inventory, faction);
            }
            builderStore.MarkAllAsUnused();
            foreach (Fleet fleet in fleetManager.fleets)
            {
                if (!fleet.Deleted)
                {
                    if (fleet.IsHq)
                    {
                        // Only HQ fleets become builders, and each one is keyed by its HQ's
                        // associated fleet.
                        UpdateBuilderUnit(workerStore, builderStore, fleet.HQ);
                    }
                }
            }
            builderStore.RemoveUnused();
        }

        private static void UpdateTeamInventory(TeamInventory inventory, FactionSpecificationFaction faction)
        {
            // Clears StillNeeded on every item first. That way, only items of designs seen in this
            // pass carry true when the list is handed to _remover.
            foreach (BuildableItemSpec buildableItemSpec in inventory.Items)
            {
                buildableItemSpec.StillNeeded = false;
            }
            foreach (WorldSpecificationFactionDesign design in faction.Designs.Designs)
            {
                // Designs with any other campaign spawn option get no item set to needed in this
                // pass.
                if (design.CampaignSpawnOptions == CampaignSpawnOptions.All)
                {
                    BuildableItemSpec itemToBuild = GetItemToBuild(inventory, design);
                    // Recomputed on every pass against the current game time in hours, unlike the
                    // cached data that SetData writes.
                    itemToBuild.Buildable = design.CheckConstraints(GameTimer.Instance.GetGameTimeHours());
                    // The flag is read from the item, so it is the value SetData last copied from
                    // the design.
                    if (itemToBuild.CampaignObjectiveUsage.HasAFlagNoGarbage(CampaignObjectiveUsage.GeneralAction))
                    {
                        // General-action items are weighted from the design's relative spawn
                        // chance, its firepower-to-material ratio and the instance's desired
                        // kill-to-death setting. All other items use the relative spawn chance as
                        // it is.
                        itemToBuild.DifficultyWeighting = SpawnChanceModifier.GetSpawnChance(design.RelativeChanceOfSpawn, (float)design.FirepowerToMaterialRatio, InstanceSpecification.i.Header.CommonSettings.KillToDeathDesired);
                    }
                    else
                    {
                        itemToBuild.DifficultyWeighting = design.RelativeChanceOfSpawn;
                    }
                }
            }
            _remover.Remove(inventory.Items, inventory);
        }

        /// <summary>
        /// An HQ without a matching worker gets no builder and is left out of this pass.
        /// </summary>
        private static void UpdateBuilderUnit(AllWorkerStore workerStore, AllBuildersStore builderStore, MapFactionHQ hq)
        {
            BuilderUnit builderUnit;
            if (GetOrCreateBuilderUnit(out builderUnit, workerStore, builderStore, hq))
            {
                UpdateBuildableThings(builderUnit, hq);
                builderUnit.Updated = true;
            }
        }

        /// <summary>
        /// Returns an existing builder when one is stored under the fleet id. Otherwise it creates
        /// and stores one, but only if a worker exists under that same id, and returns false if
        /// none does.
        /// </summary>
        private static bool GetOrCreateBuilderUnit(out BuilderUnit builderUnit, AllWorkerStore workerStore, AllBuildersStore builderStore, MapFactionHQ hq)
        {
            ObjectId id = hq.associatedFleet.Id.ObjectId;
            if (!builderStore.GetBuilder(id, out builderUnit))
            {
                Worker worker;
                if (workerStore.GetWorker(id, out worker))
                {
                    builderUnit = new BuilderUnit(id, worker);
                    builderStore.AddBuilder(builderUnit);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An empty ThingsToBuild offers every inventory item. A non-empty list offers only the
        /// listed designs and all items of the listed corporations. Entries of any other type add
        /// nothing, and listed designs missing from the inventory are skipped.
        /// </summary>
        private static void UpdateBuildableThings(BuilderUnit builderUnit, MapFactionHQ hq)
        {
            TeamInventory inventory = builderUnit.Worker.Team.Inventory;
            if (hq.ThingsToBuild.Count == 0)
            {
                foreach (BuildableItemSpec buildableItemSpec in inventory.Items)
                {
                    // Each item goes in with its current Buildable flag, so unbuildable items are
                    // still passed along.
                    builderUnit.AddCurrentlyBuildableItem(buildableItemSpec, buildableItemSpec.Buildable);
                }
            }
            else
            {
                foreach (ThingToBuild thingToBuild in hq.ThingsToBuild)
                {
                    if (thingToBuild.ThingType == ThingToBuildType.Design)
                    {
                        BuildableItemSpec buildableItemSpec;
                        if (inventory.GetItem(thingToBuild.Thing.ObjectId, out buildableItemSpec))
                        {
                            builderUnit.AddCurrentlyBuildableItem(buildableItemSpec, buildableItemSpec.Buildable);
                        }
                    }
                    else if (thingToBuild.ThingType == ThingToBuildType.Corporation)
                    {
                        List<BuildableItemSpec> corporationList = inventory.GetCorporationList(thingToBuild.Thing.ObjectId);
                        foreach (BuildableItemSpec buildableItemSpec in corporationList)
                        {
                            builderUnit.AddCurrentlyBuildableItem(buildableItemSpec, buildableItemSpec.Buildable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates and fills the item the first time a design is seen. A loaded item is refilled
        /// once, when JustLoaded is set. In every other case the earlier data is kept.
        /// </summary>
        private static BuildableItemSpec GetItemToBuild(TeamInventory teamInventory, WorldSpecificationFactionDesign design)
        {
            ObjectId id = design.Id.ObjectId;
            BuildableItemSpec buildableItemSpec;
            if (!teamInventory.GetItem(id, out buildableItemSpec))
            {
                buildableItemSpec = new BuildableItemSpec(design.Id);
                SetData(buildableItemSpec, design);
                teamInventory.Add(buildableItemSpec);
            }
            else if (buildableItemSpec.JustLoaded)
            {
                buildableItemSpec.JustLoaded = false;
                SetData(buildableItemSpec, design);
            }
            // Marks the item as kept for the _remover sweep at the end of UpdateTeamInventory.
            buildableItemSpec.StillNeeded = true;
            return buildableItemSpec;
        }

        /// <summary>
        /// Copies cost, strength, logistics, speed and travel data from the design into the item.
        /// It also builds a single combat force that stands for one unit of the design.
        /// </summary>
        private static void SetData(BuildableItemSpec itemToBuild, WorldSpecificationFactionDesign design)
        {
            StrengthMetrics defensiveStrength;
            // Both strength evaluations use a scale of 1, so the values describe a single unit.
            StrengthTypeEvaluation.GetDesignDefensiveStrength(design, 1f, out defensiveStrength);
            StrengthMetrics offensiveStrength;
            StrengthTypeEvaluation.GetDesignOffensiveStrength(design, 1f, out offensiveStrength);
            float movementCostPerMeter;
            StaticCalcs.OutOfPlayMovementCostPerMeter(design, out movementCostPerMeter);
            // This total is the price that HandleBuilding checks against the fleet's material and
            // compares with the actual spend.
            itemToBuild.ResourceCostPlusResourceProcurementLevels = design.ResourceCostToBuildAndSupply();
            itemToBuild.MaterialCostStructureOnly = design.MaterialCostToBuild();
            itemToBuild.Harvesting = design.HarvestCapacity;
            itemToBuild.VsFastAndHigh = offensiveStrength.FastAndHighMaterial;
            itemToBuild.VsSlowAndLow = offensiveStrength.SlowAndLowMaterial;
            itemToBuild.FastAndHighDefense = defensiveStrength.FastAndHighMaterial;
            itemToBuild.SlowAndLowDefense = defensiveStrength.SlowAndLowMaterial;
            itemToBuild.Repairing = design.RepairCapacity;
            itemToBuild.CargoCapacityMaterial = (double)design.MaterialSupplyCapacity;
            itemToBuild.MaterialProcurement = (double)design.MaterialProcurementAmount;
            itemToBuild.MaterialCostPerMeterTravelled = (double)movementCostPerMeter;
            itemToBuild.TopSpeed = design.ZENLELIX.TopSpeed;
            itemToBuild.WorkerType = StaticHelpers.WorkerTypeFromConstructableType(design.ConstructableType);
            itemToBuild.MaxFlightAltitude = design.ZENLELIX.MaxAltitude;
            itemToBuild.TravelModes = StaticHelpers.TravelResctrictionsToTravelModes(design.ZENLELIX.TravelRestrictions);
            itemToBuild.CorporationId = design.CorporationID.ObjectId;
            itemToBuild.Name = design.Name;
            itemToBuild.CampaignObjectiveUsage = design.CampaignObjectives;
            // The fast-and-high share comes from the design's top speed and maximum flight
            // altitude. It is split below into two parts that add up to 1. For example, 0.3 gives
            // IsFastAndHigh 0.3 and IsSlowAndLow 0.7.
            float proportionFast = StrengthTypeEvaluation.ProportionFastCalculation(itemToBuild.TopSpeed, itemToBuild.MaxFlightAltitude);
            itemToBuild.CombatForces = new List<ICombatForce>(1);
            // The force starts at full health, equal to structure-only material cost times
            // effective health per material. For example, a structure cost of 1000 at 2 health per
            // material gives 2000.
            itemToBuild.CombatForces.Add(new CombatForce
            {
                Id = itemToBuild.DesignId.ObjectId,
                MaxHealth = itemToBuild.MaterialCostStructureOnly * design.ZENLELIX.EffectiveHealthPerMaterial,
                Health = itemToBuild.MaterialCostStructureOnly * design.ZENLELIX.EffectiveHealthPerMaterial,
                VsFastAndHigh = offensiveStrength.FastAndHighMaterial,
                VsSlowAndLow = offensiveStrength.SlowAndLowMaterial,
                IsFastAndHigh = proportionFast,
                IsSlowAndLow = 1f - proportionFast
            });
        }

        /// <summary>
        /// One shared instance is used by every call to UpdateTeamInventory.
        /// </summary>
        private static ListRemoverItemsToBuild _remover = new ListRemoverItemsToBuild();
    }
}
