/*
 * Turns strategic AI movement orders into fleet orders. ExecuteMoveOrder sends follow orders to
 * ExecuteFollowFleetOrder and position orders to ExecutePositionOrder. The position path shifts
 * the target to a suitable altitude and free spot before it queues the move. ExecuteMaxSpeedOrder
 * caps the speed of route orders the fleet already has queued.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Ftd.Game.Progression.AiInterface.Returns;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.StrategicAi.Orders;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
    
    
    public class MoveHandler : PositionHandlerBase
    {
        
        /// <summary>
        /// The target altitude is the fleet's maximum altitude, which is passed both as the limit
        /// and as the desired height.
        /// </summary>
        public void ExecutePositionOrder(MoveOrder moveOrder)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(moveOrder.Worker.Id);
            if (fleetByID != null)
            {
                var position = moveOrder.Position;
                var desiredAltitude = fleetByID.MaximumAltitude;
                this.AdjustPosition(fleetByID.MaximumAltitude, desiredAltitude, ref position);
                var positionAdjustmentFtdForAFleet = new PositionAdjustmentFtdForAFleet(fleetByID);
                // Each offset the search asks for is built from the same desired and maximum
                // altitude.
                positionAdjustmentFtdForAFleet.GetSpawnPointOffset = ((int i, Vector3 p) => this.PositionAdjustment(i, p, desiredAltitude, fleetByID.MaximumAltitude));
                positionAdjustmentFtdForAFleet.DisallowVerticalStacking = true;
                var rotation = Quaternion.identity;
                var iterationMax = 50;
                var randomOffset = (float)moveOrder.RandomOffset;
                // The fifth argument is 50 when the order's random offset is over 250 and 5
                // otherwise. For example, 300 gives 50 and 100 gives 5. The search is capped at 50
                // iterations.
                var repositionState = positionAdjustmentFtdForAFleet.Adjust(ref position, ref rotation, ref randomOffset, (moveOrder.RandomOffset > 250d) ? 50 : 5, ref iterationMax);
                if (repositionState != RepositionState.Failed)
                {
                    // Appended to the fleet's existing orders and queued for pathfinding behind
                    // other requests. It carries the order's speed cap and id.
                    fleetByID.movement.Get_I_fleetOrders().IssueMoveOrder(position, enumFleetOrderIssueType.additional, enumPathfindingRequestPriority.JoinQueue, moveOrder.MaxSpeed, moveOrder.Id.Id);
                }
                else
                {
                    AdvLogger.LogWarning(string.Format("Could not find a position within {0}m to order {1}. Order given, but to original un-shifted position.", moveOrder.RandomOffset, fleetByID.Name), LogOptions.OnlyLogWhenDebugBuild | LogOptions.OnlyOnFirstOccurrence);
                    // Failure issues the same order as success and adds only a warning in debug
                    // builds.
                    fleetByID.movement.Get_I_fleetOrders().IssueMoveOrder(position, enumFleetOrderIssueType.additional, enumPathfindingRequestPriority.JoinQueue, moveOrder.MaxSpeed, moveOrder.Id.Id);
                }
                return;
            }
            AdvLogger.LogWarning("Tried to issue order to fleet named '" + moveOrder.Worker.Name + "' that couldn't be found", LogOptions.OnlyLogWhenDebugBuild | LogOptions.OnlyOnFirstOccurrence);
        }

        /// <summary>
        /// Needs both the ordering fleet and the target fleet. A missing target drops the order
        /// without a log, while a missing ordering fleet is logged.
        /// </summary>
        public void ExecuteFollowFleetOrder(MoveOrder moveOrder)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(moveOrder.Worker.Id);
            if (fleetByID != null)
            {
                var fleetByID2 = FleetManager.Instance.GetFleetByID(moveOrder.TargetFleetId);
                if (fleetByID2 != null)
                {
                    AIWaypointControl.Instance.IssueFleetMoveOrder(fleetByID, fleetByID2, enumFleetOrderIssueType.additional, enumPathfindingRequestPriority.JoinQueue, moveOrder.MaxSpeed, moveOrder.Id.Id);
                    return;
                }
            } else AdvLogger.LogWarning("Tried to issue order to fleet named '" + moveOrder.Worker.Name + "' that couldn't be found", LogOptions.OnlyLogWhenDebugBuild | LogOptions.OnlyOnFirstOccurrence);
        }
        /// <summary>
        /// Order types other than Follow and Position are ignored.
        /// </summary>
        public void ExecuteMoveOrder(MoveOrder moveOrder)
        {
            switch (moveOrder.OrderType)
            {
                case MoveOrderType.Follow:
                    ExecuteFollowFleetOrder(moveOrder);
                    return;
                case MoveOrderType.Position:
                    ExecutePositionOrder(moveOrder);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Only orders already in the route are capped. An unknown fleet is ignored without a log.
        /// </summary>
        public void ExecuteMaxSpeedOrder(ref SetMaxSpeedOrder maxSpeedOrder)
        {
            var fleetByID = FleetManager.Instance.GetFleetByID(maxSpeedOrder.Worker);
            if (fleetByID != null)
            {
                foreach (var fleetOrderOrder in fleetByID.movement.Get_I_fleetOrders().Orders.Route)
                {
                    fleetOrderOrder.SpeedLimit = maxSpeedOrder.MaxSpeed;
                }
            }
        }
    }
}
