/*
 * Applies one strategic AI execution result to the game world. RetrieveFromAiProject logs the
 * result's debug text and the running execution manager's profiling timings. It then applies each
 * order list in a fixed sequence: waypoint cancels, moves, speed caps, builds, resource transfers,
 * objective descriptions, supply types and finally fleet destruction. Speed caps come after moves,
 * so the cap also covers route orders just queued from the same result. Destruction comes last, so
 * earlier orders in the batch can still find their fleets. Orders that name a fleet which can't be
 * found are generally skipped.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Game.Progression.AiInterface.Returns;
using SeltaVel.Ftd.Rz.Transfer;
using SeltaVel.StrategicAi;
using SeltaVel.StrategicAi.Orders;
using UnityEngine;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SupplyGroups = SeltaVel.Ftd.Rz.Transfer.SupplyGroups;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
    public class ReturnHandler
    {
        /// <summary>
        /// One handler of each kind lives as long as this instance and is reused for every result.
        /// </summary>
        private readonly HandleBuilding _handleBuilding = new HandleBuilding();
        private readonly MoveHandler _moveHandler = new MoveHandler();
        private readonly CancelWaypointHandler _cancelWaypointHandler = new CancelWaypointHandler();

        public void RetrieveFromAiProject(AiExecutionReturn aiResult)
        {
            // A null result does nothing at all, not even the profiling log.
            if (aiResult == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(aiResult.DebugString))
            {
                AdvLogger.LogInfo(aiResult.DebugString, LogOptions.LogToFile);
            }
            // Placeholder 10 is printed first in the text. The pathfinding tick count is divided
            // by 1000 before it is printed.
            AdvLogger.LogInfo(string.Format(
                "Profiling results\nMovement modules: {10}\nNew workers: {0}\nJobs: {1}\nAssign workers time: {2}\nSubscriber changes: {3}\nJob updates: {4}\nBuilding: {5}\nMove orders: {6}\nPath finding ticks: {7}\nPath finding time: {8}\nIterations: {9}\n"
                , ExecutionManager.RunningInstance.ProcessNewlyBuildWorkers
                , ExecutionManager.RunningInstance.UpdateAndCreateJobsTime
                , ExecutionManager.RunningInstance.AssignWorkersTime
                , ExecutionManager.RunningInstance.ProcessSubscribersChangesTime
                , ExecutionManager.RunningInstance.RubJobUpdatesTime
                , ExecutionManager.RunningInstance.DoBuildingTime
                , ExecutionManager.RunningInstance.GenerateMoveOrdersTime
                , ExecutionManager.RunningInstance.PathfindingIterateTicks / 1000
                , ExecutionManager.RunningInstance.PathfindingIterateTime
                , ExecutionManager.RunningInstance.PathfindingIterations
                , ExecutionManager.RunningInstance.UpdateMovementModuleTime
            ), LogOptions.NotImportant);
            foreach (var cancel in aiResult.CancelWaypointOrders)
            {
                _cancelWaypointHandler.CancelWaypoints(cancel);
            }
            foreach (var moveOrder in aiResult.MoveOrders)
            {
                _moveHandler.ExecuteMoveOrder(moveOrder);
            }
            for (var i = 0; i < aiResult.MaxSpeedOrders.Count; i++)
            {
                _moveHandler.ExecuteMaxSpeedOrder(ref aiResult.MaxSpeedOrders[i]);
            }
            for (var j = 0; j < aiResult.BuildingOrders.Count; j++)
            {
                    _handleBuilding.ExecuteBuildOrder(ref aiResult.BuildingOrders[j]);
            }
            for (var k = 0; k < aiResult.ResourceTransferOrders.Count; k++)
            {
                    ExecuteResourceTransferOrder(ref aiResult.ResourceTransferOrders[k]);
            }
            foreach (var workerDescription in aiResult.WorkerDescriptions)
            {
                    ExecuteDescriptionStringOrder(workerDescription);
            }
            foreach (var supplyGroupOrder in aiResult.SupplyGroupOrders)
            {
                    ExecuteSupplyGroupOrder(supplyGroupOrder);
            }
            for (var l = 0; l < aiResult.DestroyWorkerOrders.Count; l++)
            {
                    ExecuteDestroyOrder(ref aiResult.DestroyWorkerOrders[l]);
            }
        }

        /// <summary>
        /// The amount moved is the smallest of the requested amount, the sender's stock and the
        /// receiver's free capacity. For example, a request of 500, a sender holding 300 and a
        /// receiver holding 900 of 1000 moves 100.
        /// </summary>
        public static void ExecuteResourceTransferOrder(ref ResourceTransferOrder order)
        {
            // Runs before the fleet lookup, so a resource type other than Material throws even if
            // both fleets are missing.
            var resourceType = ConvertResourceType(order.ResourceType);
            var fromFleet = FleetManager.Instance.GetFleetByID(order.From.Id);
            var toFleet = FleetManager.Instance.GetFleetByID(order.To.Id);
            if (fromFleet != null && toFleet != null)
            {
                var amount = (float)Math.Min(order.Amount, fromFleet.GetResourceAmount(resourceType));
                amount = Mathf.Min(amount, toFleet.GetResourceCapacity(resourceType) - toFleet.GetResourceAmount(resourceType));
                // A zero or negative amount, such as a full receiver, moves nothing.
                if (amount > 0f)
                {
                    var totalBefore = toFleet.GetResourceAmount(resourceType) + fromFleet.GetResourceAmount(resourceType);
                    fromFleet.RemoveResource(amount, resourceType);
                    toFleet.AddResources(amount, resourceType);
                    var totalAfter = toFleet.GetResourceAmount(resourceType) + fromFleet.GetResourceAmount(resourceType);
                    // Sums both fleets' stock before and after the move. A change of more than 10
                    // is logged as an error in debug builds.
                    if (Math.Abs(totalBefore - totalAfter) > 10f)
                    {
                        AdvLogger.LogError(string.Format("The transfer was supposed to transfer {0} but {1} was the total change in the system", amount, totalBefore - totalAfter), LogOptions.OnlyLogWhenDebugBuild | LogOptions.OnlyOnFirstOccurrence);
                    }
                }
            }
        }

        public static enumResourceType ConvertResourceType(ResourceManagement.ResourceType resourceType)
        {
            if (resourceType == ResourceManagement.ResourceType.Material)
            {
                return enumResourceType.material;
            }
            throw new ArgumentException(string.Format("Resource type {0} doesn't exist", resourceType));
        }

        public static void ExecuteDescriptionStringOrder(DescriptionStringOrder order)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(order.Worker.Id);
            if (fleetByID == null)
            {
                return;
            }
            fleetByID.DescriptionOfObjective = order.NewDescription;
        }

        /// <summary>
        /// Maps the AI supply type onto the transfer system's type, with any unmapped value
        /// becoming Off. It then applies the result to every force in the fleet.
        /// </summary>
        public static void ExecuteSupplyGroupOrder(SupplyTypeOrder order)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(order.Worker.Id);
            if (fleetByID == null)
            {
                return;
            }
            SupplyGroups.SupplyType supplyType;
            switch (order.SupplyType)
            {
                case SupplyType.Creator:
                    supplyType = SupplyGroups.SupplyType.Creator;
                    break;
                case SupplyType.Cargo:
                    supplyType = SupplyGroups.SupplyType.Cargo;
                    break;
                case SupplyType.User:
                    supplyType = SupplyGroups.SupplyType.User;
                    break;
                default:
                    supplyType = SupplyGroups.SupplyType.Off;
                    break;
            }
            foreach (var force in fleetByID.forces)
            {
                FleetForceChangeSync.Instance.ChangeSupplyType(force, supplyType);
            }
        }

        /// <summary>
        /// Clamps material and energy to what the source fleet holds. For example, asking for 500
        /// material from a fleet holding 200 dumps 200. The dump belongs to the source's team.
        /// </summary>
        public static void ExecuteResourceDumpOrder(ResourceDumpOrder order)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(order.Source.Id);
            if (fleetByID == null)
            {
                return;
            }
            var material = Math.Min((float)order.Material, fleetByID.GetMaterial());
            var energy = Math.Min((float)order.Energy, fleetByID.GetEnergy());
            ResourceDumpSync.CreateNewDump(order.Position, order.Source.Team, material, energy);
        }

        public static void ExecuteSetResourceDumpPickupOrder(SetResourceDumpPickupOrder order)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(order.Worker.Id);
            if (fleetByID == null)
            {
                return;
            }
            // Applies the pickup on or off setting to every force in the fleet.
            foreach (var force in fleetByID.forces)
            {
                FleetForceChangeSync.Instance.ChangeDumpPickupOnOff( force, order.ShoulPickUpDumps );
            }
        }

        public static void ExecuteDestroyOrder(ref DestroyWorkerOrder order)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(order.Worker);
            if (fleetByID == null)
            {
                return;
            }
            // Loops over a copy, because deleting forces may change the fleet's own forces
            // collection.
            var forcesCopy = new Force[fleetByID.forces.Count];
            fleetByID.forces.CopyTo(forcesCopy, 0);
            foreach (var force in forcesCopy)
            {
                ForceManager.Instance.DeleteForce(force);
            }
            // The fleet is removed only after all of its forces have been deleted.
            FleetManager.Instance.RemoveFleet(fleetByID);
        }
    }
}
