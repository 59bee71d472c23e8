/*
 * Removes part of a fleet's route when Strategic Ai sends a cancel order. The fleet is found by
 * the worker's id, and its route is scanned for the first waypoint with the ordered id. That
 * waypoint and every later one are removed. Nothing changes if the fleet or the waypoint is not
 * found.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets;
using SeltaVel.StrategicAi;
using UnityEngine;
using SeltaVel.StrategicAi.Orders;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.Ftd.Game.Progression.AiInterface.Returns
{

    /// <summary>Handles a return order from Strategic Ai requesting it cancel waypoints.</summary>
    public class CancelWaypointHandler
    {
        
        public void CancelWaypoints(CancelWaypointOrder order)
        {
            Fleet fleet = FleetManager.Instance.GetFleetByID(order.Worker.Id);
            if (fleet != null)
            {
                var universalOrders = fleet.movement.Get_I_fleetOrders().Orders;
                var route = universalOrders.Route;
                for (int i = 0; i < route.Count; i++)
                {
                    if (route[i].Id == order.WaypointId)
                    {
                        // Removing from the end keeps the indices still to be removed valid; e.g.
                        // with 5 entries and a match at 2, entries 4, 3 and 2 are removed in that
                        // order.
                        for (int j = route.Count - 1; j >= i; j--)
                        {
                            universalOrders.RemoveOrder(j);
                        }
                        return;
                    }
                }
            }
        }
    }
}
