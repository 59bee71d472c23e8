/*
 * Spawns the design an AI build order names and charges the building HQ fleet for it.
 * ExecuteBuildOrder looks up the builder fleet and, for live orders, checks that the fleet holds
 * enough material. It then gets a spawn position from PositionLiveUnit or PositionDeadUnit and
 * spawns through AiUnitSpawner. After a spawn, the fleet pays the material the spawner reports as
 * spent.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Ftd.Game.Progression.AiInterface.Returns;
using SeltaVel.Ftd.Modes.Campaign.AiSpawner;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.StrategicAi.Orders;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
    public class HandleBuilding : PositionHandlerBase
    {
        /// <summary>
        /// Every early return leaves the fleet's material untouched. Nothing is charged unless the
        /// spawner returns an object.
        /// </summary>
        public void ExecuteBuildOrder(ref BuildOrder buildOrder)
        {
            // Only logs. The order still goes ahead after this.
            if (buildOrder.Id.Id == 1)
            {
                AdvLogger.LogError("The AI is trying to build a fleet with ID 1 which is probably a fuckup and might be a serialization issue that Sam needs to fix.", LogOptions.PlayerMightReadInfo);
            }
            var fleetByID = FleetManager.Instance.GetFleetByID(buildOrder.BuilderUnit.Id);
            if (fleetByID == null)
            {
                return;
            }

            // Dead orders skip the stock check. Live orders need material at least equal to the
            // predicted cost. For example, 400 material against a cost of 500 returns with no
            // spawn.
            if (!buildOrder.Dead)
            {
                var material = fleetByID.GetMaterial();
                if (material < buildOrder.ItemToBuild.ResourceCostPlusResourceProcurementLevels.m)
                {
                    return;
                }
            }
            var position = Vector3d.Zero;
            var rotation = Quaternion.identity;
            if (buildOrder.Dead)
            {
                if (!PositionDeadUnit(buildOrder, ref position, ref rotation))
                {
                    return;
                }
            }
            else if (!PositionLiveUnit(buildOrder, fleetByID, ref position, ref rotation))
            {
                return;
            }
            // Dead orders spawn with flag value 2 and live ones with 0. The flag is also printed
            // in the cost mismatch error below.
            var spawnStateFlags = (SpawnStateFlags) (buildOrder.Dead ? 2 : 0);
            var aiUnitSpawner = new AiUnitSpawner(buildOrder.BuilderUnit.Worker.Team, spawnStateFlags, position, rotation);
            var FleetToManufacture = aiUnitSpawner.SpawnExactThing(buildOrder.ItemToBuild.DesignId, buildOrder.Id);
            if (FleetToManufacture != null)
            {
                // A spend of zero never logs. Only a non-zero spend that differs from the
                // predicted cost does.
                if (aiUnitSpawner.PointsSpent.IsAnyPresent && !aiUnitSpawner.PointsSpent.Equals(buildOrder.ItemToBuild.ResourceCostPlusResourceProcurementLevels))
                {
                    AdvLogger.LogError(string.Format("I don't know why the material cost was not equal to what we predicted it to be, or 0. Using flag {0}. Expected {1}mats, spent {2} mats and {3} energy.", new object[]
                    {
                        spawnStateFlags,
                        buildOrder.ItemToBuild.ResourceCostPlusResourceProcurementLevels.m,
                        aiUnitSpawner.PointsSpent.m,
                        aiUnitSpawner.PointsSpent.en
                    }), LogOptions.PlayerMightReadInfo);
                }
                // Deducts what the spawner reports as spent, not the predicted cost, and does this
                // for dead orders too.
                fleetByID.RemoveResource(aiUnitSpawner.PointsSpent.m, enumResourceType.material);
                AiThingSpawner.SyncToClients(FleetToManufacture);
            }
        }

        /// <summary>
        /// Always succeeds and puts the new unit at the HQ fleet's current universal position with
        /// no rotation.
        /// </summary>
        private bool PositionLiveUnit(BuildOrder buildOrder, Fleet hqUnit, ref Vector3d position, ref Quaternion rotation)
        {
            position = hqUnit.Get_I_fleetCurrentPosition().GetUniversalPosition();
            rotation = Quaternion.identity;
            return true;
        }

        /// <summary>
        /// Returns false, which cancels the build, only when the design can't be found for the
        /// faction. Otherwise it places the unit near the order's dead-blueprint spawn position.
        /// </summary>
        private bool PositionDeadUnit(BuildOrder buildOrder, ref Vector3d position, ref Quaternion rotation)
        {
            var FD = WorldSpecificationFactionDesigns.GetDesignOfFaction(buildOrder.ItemToBuild.DesignId);
            if (FD == null)
            {
                return false;
            }
            position = buildOrder.DeadBlueprintsSpawnInfo.Position;
            this.AdjustPosition(FD.ZENLELIX.MaxAltitude, FD.GetRandomSpawnPointOffset().y, ref position);
            var positionAdjustmentFtdSingleEntity = new PositionAdjustmentFtdSingleEntity(FD.MinimumDimensions, FD.MaximumDimensions)
            {
                DisallowVerticalStacking = true
            };
            // Each call draws a fresh random spawn point offset height from the design.
            positionAdjustmentFtdSingleEntity.GetSpawnPointOffset = ((int i, Vector3 p) => this.PositionAdjustment(i, p, FD.GetRandomSpawnPointOffset().y, FD.ZENLELIX.MaxAltitude));
            var iterationMax = 50;
            var randomOffset = buildOrder.DeadBlueprintsSpawnInfo.MaxPositionAdjustment;
            // The search gets at most 50 iterations and starts from the order's maximum position
            // adjustment. iterationMax is passed by ref, so the warning prints whatever value
            // Adjust leaves in it.
            var repositionState = positionAdjustmentFtdSingleEntity.Adjust(ref position, ref rotation, ref randomOffset, 10f, ref iterationMax);
            if (repositionState == RepositionState.Failed)
            {
                // A failed search only logs. The method still reports success.
                AdvLogger.LogWarning(string.Format("Could not find a position for {0} to be built after {1} iterations so placing at the centre.", FD.Name, iterationMax), LogOptions.PlayerMightReadInfo);
                return true;
            }
            return true;
        }
    }
}
