/*
 * Refreshes the Strategic Ai world, which the execution manager returns from GetWorld, using the
 * current campaign state. UpdateWorld first copies the time, tile owners, team relations, resource
 * zones and dumps. It then rebuilds workers from fleets before handling primary HQ positions and
 * builder units. Zones, dumps and workers are refreshed in one pass: all entries are marked
 * missing or inactive, entries found in the campaign are refreshed and flagged, and the removal
 * call runs last. UpdateMovementModules is a lighter path that refreshes only worker positions and
 * waypoints.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.MaterialReplenishment;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets;
using SeltaVel.StrategicAi;
using SeltaVel.StrategicAi.AIWorld;
using SeltaVel.StrategicAi.Teams;
using SeltaVel.StrategicAi.Tiles;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;
using System.Linq;
using SeltaVel.Ftd.Planets.World;
using ResourceZone = SeltaVel.StrategicAi.AIWorld.ResourceZone;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
    public static class WorldUpdater
    {
        public static void UpdateWorld(ExecutionManager executionManager, InstanceSpecification instanceSpecification, FactionSpecifications factionSpecifications, FleetManager fleetManager, WorldSpecification worldSpecification, InstanceMaterialReplenishment instanceMaterialReplenishment)
        {
            var world = executionManager.GetWorld();
            // World time comes from the game timer and the blockading range from the campaign
            // constant, and both are set on every update.
            world.SetTime(GameTimer.Instance.GameTime);
            world.BlockadingRange = CampaignConstants.blockadeStartDistance;
            UpdateTiles(executionManager, world, worldSpecification.BoardLayout);
            UpdateTeamRelations(executionManager, instanceSpecification.Factions.Relationships);
            UpdateResourceZones(world, instanceSpecification, instanceMaterialReplenishment);
            UpdateResourceDumps(world, instanceSpecification);
            // Workers are refreshed before primary HQ positions and builders are handled, so those
            // steps see this update's fleets in AllWorkers.
            UpdateWorkers(executionManager, fleetManager);
            UpdatePrimaryHqPositions(executionManager, fleetManager);
            ManageBuilders.UpdateBuilderUnits(executionManager.Teams, executionManager.AllWorkers, executionManager.AllBuilders, factionSpecifications, fleetManager);
            executionManager.DifficultySetting = InstanceSpecification.i.Header.CommonSettings.DesignDifficultyWeighting;
        }

        private static void UpdateTiles(ExecutionManager executionManager, World world, WorldSpecificationBoardLayout layout)
        {
            for (int x = 0; x < world.HorizontalTiles; x++)
            {
                for (int y = 0; y < world.VerticalTiles; y++)
                {
                    var boardSectionSpecification = layout.BoardSections[x, y];
                    Tile tile = world.GetTile(x, y);
                    Team owner;
                    // A tile whose owning faction has no team keeps its previous owner. The
                    // historic owner below is set from whatever the lookup returns.
                    if (executionManager.Teams.GetTeam(boardSectionSpecification.FactionOwnedBy, out owner))
                    {
                        world.SetTileOwner(tile, owner);
                    }

                    Team historicOwner;
                    executionManager.Teams.GetTeam(boardSectionSpecification.FactionHistoricallyOwnedBy, out historicOwner);
                    tile.SetHistoricOwner(historicOwner);
                }
            }
        }

        private static void UpdateTeamRelations(ExecutionManager executionManager, FactionRelations relationships)
        {
            // Every ordered pair of teams is written, including each team paired with itself. The
            // A-to-B and B-to-A entries are set separately from the campaign relationships.
            foreach (var team in executionManager.Teams.Teams)
            {
                foreach (var otherTeam in executionManager.Teams.Teams)
                {
                    var relation = executionManager.Teams.TeamRelationships.GetRelation(team.Id.Id, otherTeam.Id.Id);
                    relation.Relation = relationships.GetRelationship(team, otherTeam);
                    relation.Allied = relationships.IsAllied(team, otherTeam);
                    relation.AtWar = relationships.IsAtWar(team, otherTeam);
                }
            }
        }

        private static void UpdateResourceZones(World world, InstanceSpecification instanceSpecification, InstanceMaterialReplenishment instanceMaterialReplenishment)
        {
            // Every zone is marked missing first, and only zones matched below are flagged Updated
            // before RemoveAllMarkedAsMissing runs. No zones are created here, so a map zone
            // without a counterpart is only logged.
            world.ResourceZones.MarkAllAsMissing();
            float totalReplenishment = instanceSpecification.ResourceZones.Zones.Sum(zone => zone.ReplenishmentFactor);

            // Outside capped campaigns the coefficient stays 0, so every zone's replenishment rate
            // is 0.
            float coefficient = 0;
            if (instanceSpecification.Header.IsCappedCampaign)
            {
                // The cap is spread over 36000 seconds in proportion to each zone's factor. For
                // example, a cap of 72000 with factors summing to 2 gives a coefficient of 1. The
                // zone rates then add up to 2 per second, which totals 72000 after 10 hours.
                coefficient = ((float)instanceMaterialReplenishment.CalculateCap(instanceSpecification)) / totalReplenishment / 10f / 60f / 60f; //all resource zones reach max after 10hrs if zero collected.
            }

            foreach (var zone in instanceSpecification.ResourceZones.Zones)
            {
                ResourceZone stratAIZone;
                if (world.ResourceZones.GetResourceZone(zone.Id, out stratAIZone))
                {
                    stratAIZone.Updated = true;
                    // Current materials and the remaining lifetime reserve are copied on each
                    // update.
                    stratAIZone.CurrentMaterials = zone.Material.Quantity;
                    stratAIZone.LifeTimeMaterialsLeft = (float)zone.MergedMaterial.ReserveRemaining;
                    stratAIZone.ReplenishmentRate = zone.ReplenishmentFactor * coefficient;
                }
                else
                {
                    AdvLogger.LogWarning($"Did not find a StratAI resource zone associated with the map resource zone called {zone.Name}.");
                }
            }
            world.ResourceZones.RemoveAllMarkedAsMissing();
        }

        private static void UpdateResourceDumps(World world, InstanceSpecification instanceSpecification)
        {
            world.ResourceDumps.MarkAllAsMissing();
            foreach (var worldDump in instanceSpecification.ResourceZones.Dumps)
            {
                var id = worldDump.Id;
                // Dumps without an id are skipped, so they never get a Strategic Ai counterpart
                // and are never flagged Updated.
                if (id == null)
                {
                    continue;
                }
                ResourceDump stratAIDump;
                    
                if (!world.ResourceDumps.GetResourceZone(id, out stratAIDump))
                {
                    // An unknown dump is created from the campaign dump's position, a copy of its
                    // id and its team id. The instance returned by Add is the one kept and then
                    // updated.
                    stratAIDump = new ResourceDump(worldDump.WorldPosition, id.Copy(), worldDump.TeamId);
                    stratAIDump = world.ResourceDumps.Add(stratAIDump);
                }
                stratAIDump.Material = worldDump.iMaterial.Quantity;
                stratAIDump.Energy = worldDump.iEnergy.Quantity;
                stratAIDump.Updated = true;
            }
            world.ResourceDumps.RemoveAllMarkedAsMissing();
        }

        public static void UpdateWorkers(ExecutionManager executionManager, FleetManager fleetManager)
        {
            // Every worker is marked inactive first. Deleted fleets and dead blueprint fleets are
            // skipped, so their workers are not refreshed before RemoveInactive runs.
            executionManager.AllWorkers.MarkAllAsInactive();
            foreach (var fleet in fleetManager.fleets)
            {
                if (!fleet.Deleted && !fleet.IsDeadBlueprintFleet())
                {
                    UpdateWorker(executionManager, fleet);
                }
            }
            executionManager.AllWorkers.RemoveInactive();
        }

        ///<summary>Updates engagement calculation information for given fleet</summary>
        private static void UpdateWorker(ExecutionManager executionManager, Fleet fleet)
        {
            //setup workers
            Worker worker = GetOrCreateWorker(executionManager, fleet);
            // A null worker means the fleet's faction has no team, so there is nothing to update.
            if (worker == null)
                return;
            // The fleet's flag mirrors its team: it is set when the team is under AI control and
            // cleared otherwise.
            if (worker.Team.UnderAiControl)
                fleet.IsStratAiControlled = true;
            else fleet.IsStratAiControlled = false;
            worker.Name = fleet.Name;
            // Harvesting capacity is taken with damage applied, assuming pristine parts where
            // possible, and is then scaled by 6.
            worker.Harvesting = fleet.GetHarvestingCapacityWithDamage(assumePristineWherePossible: true) * 6;
            var offStrength = fleet.GetOffensiveStrengthMetrics();
            worker.VsSlowAndLow = offStrength.SlowAndLowMaterial;
            worker.VsFastAndHigh = offStrength.FastAndHighMaterial;
            var defStrength = fleet.GetDefensiveStrengthMetrics();
            worker.SlowAndLowDefense = defStrength.SlowAndLowMaterial;
            worker.FastAndHighDefense = defStrength.FastAndHighMaterial;
            worker.CampaignObjectiveUsage = fleet.GetCampaignObjectiveUsage();
            worker.Repairing = fleet.GetRepairingCapacityWithDamage();
            worker.MaxFlightAltitude = fleet.MaximumAltitude;
            worker.TopSpeed = fleet.GetTopSpeed();
            worker.TravelModes = StaticHelpers.FleetToTravelModes(fleet);
            worker.WorkerType = StaticHelpers.FleetToWorkerType(fleet);
            worker.CargoCapacityMaterial = fleet.GetResourceCapacityAboveProcurement(enumResourceType.material);
            worker.MaterialProcurement = fleet.GetResourceProcurementAmount(enumResourceType.material);
            worker.Material = fleet.GetResourceAmount(enumResourceType.material);
            float MaterialCostPerMeterTravelled;
            // The per-meter movement cost comes back through an out parameter and is copied onto
            // the worker.
            StaticCalcs.OutOfPlayMovementCostPerMeter(fleet, out MaterialCostPerMeterTravelled);
            worker.MaterialCostPerMeterTravelled = MaterialCostPerMeterTravelled;
            // The movement module update sets worker.Position, so it has to run before OnWater is
            // computed from that position below.
            UpdateWorkerMovementModule(worker, fleet);
            UpdateWorkerCombatForces(worker, fleet);

            worker.OnWater = StaticHelpers.IsOnWater(worker.Position);
            worker.Damage = fleet.CalculateDamageCost();
            worker.MaterialCost = fleet.CalculateMaterialCost();
            worker.Blockaded = fleet.BlockadeInfo.IsBlockaded;
            worker.IsHq = fleet.IsHq;
            worker.BlockadingRange = CampaignConstants.blockadeStartDistance;
            worker.Updated = true;
        }

        /// <summary>
        /// Just update movement data, specifically used in the view map to get fleet trails to not lag behind fleets while waiting for the campaign to re-update.
        /// </summary>
        public static void UpdateMovementModules(ExecutionManager executionManager, FleetManager fleetManager)
        {
            foreach (var fleet in fleetManager.fleets)
            {
                if (!fleet.Deleted && !fleet.IsDeadBlueprintFleet())
                {
                    // Unlike UpdateWorkers, this pass neither marks nor removes workers, but it
                    // still creates a worker for any fleet that lacks one.
                    var worker = GetOrCreateWorker(executionManager, fleet);
                    if (worker != null)
                        UpdateWorkerMovementModule(worker, fleet);
                }
            }
        }

        private static void UpdateWorkerMovementModule(Worker worker, Fleet fleet)
        {
            worker.Position = fleet.Get_I_fleetCurrentPosition().GetUniversalPosition();
            var module = worker.MovementModule;
            var orders = fleet.movement.Get_I_fleetOrders().Orders;
            // Waypoints are rebuilt from scratch from the fleet's current route on every call.
            module.CurrentWaypoints.Clear();
            Vector3d last = fleet.UniversalPosition;
            foreach (var order in orders.Route)
            {
                double? lengthLeft = null;
                // A distance is known only once the order's node manager has completed. It is
                // measured from the previous waypoint's end point, or from the fleet's position
                // for the first order, and is left null otherwise.
                if (order.AuxPacket.NodeManager.WasCompleted)
                {
                    lengthLeft = order.AuxPacket.NodeManager.GetLengthToLastNode(last);
                }
                // Each waypoint is placed at its order's universalPositionB, which also becomes
                // the starting point for the next order's distance.
                last = order.universalPositionB();
                module.CurrentWaypoints.Add(new Waypoint
                {
                    Distance = lengthLeft,
                    Id = order.Id,
                    Position = last
                });
            }
        }

        private static void UpdateWorkerCombatForces(Worker worker, Fleet fleet)
        {
            // Existing combat forces are reused by index and overwritten, and new ones are
            // appended when the fleet has more forces. Surplus entries are trimmed: with 3 entries
            // and 2 forces, entries 0 and 1 are updated and the entry at index 2 is removed.
            int i = 0;
            foreach (var force in fleet.forces)
            {
                if (worker.CombatForces.Count <= i) worker.CombatForces.Add(new StrategicAi.Combat.CombatForce());
                var workerForce = worker.CombatForces[i];
                
                UpdateWorkerCombatForce((StrategicAi.Combat.CombatForce)workerForce, force);
                i++;
            }
            if (worker.CombatForces.Count > i)
            {
                worker.CombatForces.RemoveRange(i, worker.CombatForces.Count - i);
            }
        }

        private static void UpdateWorkerCombatForce(StrategicAi.Combat.CombatForce combatForce, Force force)
        {
            combatForce.Id = force.Id.Copy();
            // Health is material cost multiplied by the force's EffectiveHealthPerMaterial. Max
            // health counts all sub-objects, while current health counts only living ones.
            combatForce.MaxHealth = force.Source.GetResourceCost(ValueQueryType.IncludeSubObjects).Material * force.ZENLELIX.EffectiveHealthPerMaterial;
            combatForce.Health = force.Source.GetResourceCost(ValueQueryType.AliveSub).Material * force.ZENLELIX.EffectiveHealthPerMaterial;
            var offenseStrength = force.GetOffensiveStrengthMetrics();
            combatForce.VsFastAndHigh = offenseStrength.FastAndHighMaterial;
            combatForce.VsSlowAndLow = offenseStrength.SlowAndLowMaterial;
            // The fast share comes from the force's top speed and maximum altitude, and the two
            // shares always sum to 1; e.g. 0.3 fast gives 0.7 slow and low.
            float proportionFast = StrengthTypeEvaluation.ProportionFastCalculation(((IOffscreenBattleForce)force).TopSpeed, ((IOffscreenBattleForce)force).MaxAltitude);
            combatForce.IsFastAndHigh = proportionFast;
            combatForce.IsSlowAndLow = 1 - proportionFast;
        }

        private static void UpdatePrimaryHqPositions(ExecutionManager executionManager, FleetManager fleetManager)
        {
            foreach (var fleet in fleetManager.fleets)
            {
                // Only primary HQs set their team's HQ position. If two primary HQ fleets share a
                // faction, the later one in the fleet list wins, and fleets whose faction has no
                // team are ignored.
                if (fleet.IsHq && fleet.HQ.IsPrimaryHq)
                {
                    Team owner;
                    if (executionManager.Teams.GetTeam(fleet.Id.FactionId, out owner))
                        owner.Territories.SetHQPosition(fleet.Get_I_fleetCurrentPosition().GetUniversalPosition());
                }
            }
        }

        //get existing or create a new worker object for the fleet
        private static Worker GetOrCreateWorker(ExecutionManager executionManager, Fleet fleet)
        {
            ObjectId objId = fleet.Id.ObjectId;
            Worker worker;
            // Workers are keyed by the fleet's object id. A new worker gets a copy of that id and
            // is added to AllWorkers, so later lookups find it.
            if (!executionManager.AllWorkers.GetWorker(objId, out worker))
            {
                Team team;
                // If the faction has no team, no worker is created, and the value the failed
                // lookup left in worker is returned.
                if (executionManager.Teams.GetTeam(fleet.Id.FactionId, out team))
                {
                    worker = new Worker(objId.Copy(), team);
                    executionManager.AllWorkers.Add(worker);
                }
            }
            return worker;
        }
    }
}
