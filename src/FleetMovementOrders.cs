/*
 * Keeps a fleet's queue of movement orders in a UniversalOrders object whose start point follows
 * the fleet itself, and answers queries about the final or an indexed point of that chain. The
 * IssueMoveOrder overloads turn an int id into an ObjectId, turn a bare position into a facing
 * rotation, and clamp the position to the board and to an altitude range. They then build an order
 * aimed at a fixed transform or at another fleet and pass it to AddOrder. AddOrder applies the
 * issue type and requests a path from MapPathfind, and UpdateFleetBasedOrders later asks for new
 * paths when the stored paths need them. The scratch list _tempList is shared by every method that
 * fills a chain of orders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Returns.UniversalTransforms;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using FleetOrder = SeltaVel.Core.UniverseRepresentation.Orders.Order<SeltaVel.Core.Returns.IUniversalTransformReturn, SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points.UniversalTransform, AuxPacket>;

public class FleetMovementOrders : I_fleetOrders
{
	/// <summary>
	/// Call this last: most other methods read _fleet or _iCurrentPosition, which are null
	/// afterwards.
	/// </summary>
	public void CleanUp()
	{
		_fleet = null;
		_iCurrentPosition = null;
		Orders.CleanUp();
	}

	public UniversalOrders<AuxPacket> Orders { get; private set; }

	private Fleet _fleet = null;
	private I_fleetCurrentPosition _iCurrentPosition;
	/// <summary>
	/// A reused buffer for GetFullChainOfOrders; each user clears it before filling, so it only
	/// holds the most recent chain.
	/// </summary>
	private List<FleetOrder> _tempList = new List<FleetOrder>();

	public FleetMovementOrders(Fleet fleet, I_fleetCurrentPosition iCurrent)
	{
		_fleet = fleet;
		_iCurrentPosition = iCurrent;
		// The chain's starting reference is a transform tied to this fleet, and every default aux
		// packet is bound to the same fleet.
		Orders = new UniversalOrders<AuxPacket>(new UniversalTransformReturnFleet(fleet));
		Orders.DefaultAuxPacket = new AuxPacket(_fleet);
	}

	// count any intermediate orders
	public int GetNumberOfOrders()
	{
		// Clearing first keeps entries from an earlier fill out of the count.
		_tempList.Clear();
		return Orders.GetFullChainOfOrders(_tempList).Count;
	}

	// final position
	public Vector3d GetOrderUniversalPosition()
	{
		if (Orders.HasOrder)
		{
			return Orders.GetFinalPoint().UniversalTransform.UniversalPosition;
		}
		else
		{
			// With no order the origin is returned, so GetDistanceFromOrder then measures the
			// fleet's distance from zero.
			return Vector3d.Zero;
		}
	}

	// get a specific order - use -1 for here
	public Vector3d GetOrderUniversalPosition(int index)
	{
		if (index == -1)
		{
			return _iCurrentPosition.GetUniversalPosition();
		}
		else
		{
			var z = Orders.GetFullChain();
			// Only -1 is handled above; other indices are clamped, e.g. with 3 points 7 becomes 2
			// and -5 becomes 0. On an empty chain the clamp gives -1 and the indexing throws.
			index = Mathf.Clamp(index, 0, z.Count - 1);
			return z[index].UniversalTransform.UniversalPosition;
		}

	}

	// final rotation
	public Quaternion GetOrderGlobalRotation()
	{
		if (Orders.HasOrder)
		{
			return Orders.GetFinalPoint().UniversalTransform.UniversalRotation;
		}
		else
		{
			return Quaternion.identity;
		}
	}

	// get specific order rotation
	public Quaternion GetOrderGlobalRotation(int index)
	{
		if (index == -1)
		{
			return _iCurrentPosition.GetRotation();
		}
		else
		{
			var z = Orders.GetFullChain();
			index = Mathf.Clamp(index, 0, z.Count - 1);
			return z[index].UniversalTransform.UniversalRotation;
		}

	}

	// final order
	public FleetOrder GetOrder()
	{
		if (Orders.HasOrder)
		{
			return Orders.GetFinalOrder();
		}
		else
		{
			return null;
		}
	}

	// get specific order
	[Obsolete("Use Orders.GetFullChainOfOrders() and work with that.")]
	public FleetOrder GetOrder(int index)
	{
		_tempList.Clear();
		var z = Orders.GetFullChainOfOrders(_tempList);
		index = Mathf.Clamp(index, 0, z.Count - 1);
		return z[index];
	}

	// distance from final loc
	public float GetDistanceFromOrder()
	{
		return (float)Vector3d.Distance(_iCurrentPosition.GetUniversalPosition(), GetOrderUniversalPosition());
	}

	private bool CanMoveOrderBeReceived()
	{
		var enumFleetType = _fleet.GetFleetType();
		// Only moving or unknown fleet types take move orders; for any other type AddOrder drops
		// the order without a message.
		if (enumFleetType == enumFleetType.moving || enumFleetType == enumFleetType.unknown)
		{
			return true;
		}
		return false;
	}

	private void ClearAllOrders()
	{
		Orders.CancelOrders();
	}

	// to prevent spamming of orders
	private bool IsOrderTooCloseToLastOrder(FleetOrder order)
	{
		if (!Orders.HasOrder)
		{
			return false;
		}

		var last = Orders.GetFinalPoint();

		var distance = order.Point.UniversalTransform.UniversalPosition - last.UniversalTransform.UniversalPosition;
		// Example: last point at (0,0,0) and new point at (50,0,50) gives a magnitude of about
		// 70.7, which is under 75, so the order is dropped.
		return distance.magnitude < 75d;
	}

	private void AddOrder(FleetOrder order, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority)
	{
		// When the order is refused here, nothing is queued or pathfound, yet IssueMoveOrder still
		// returns the order it built.
		if (CanMoveOrderBeReceived())
		{
			if (issueType == enumFleetOrderIssueType.single || issueType == enumFleetOrderIssueType.overwriteAll)
			{
				// A single order and an overwrite of all go in with false (in place of the whole queue),
				// an additional one with true, and only additional orders face the 75 unit spacing check.
				Orders.AddOrderOnTheEnd(order, false);
			}
			else if (issueType == enumFleetOrderIssueType.additional)
			{
				if (IsOrderTooCloseToLastOrder(order))
				{
					return;
				}
				Orders.AddOrderOnTheEnd(order, true);
			}
			else if (issueType == enumFleetOrderIssueType.overwriteFinal)
			{
				// The last order of the queue is replaced: dropped, and the new order appended.
				Orders.RemoveOrder(Orders.Route.Count - 1);
				Orders.AddOrderOnTheEnd(order, true);
			}

			// Only orders that got past the spacing check reach this request; a rejected
			// additional order returned earlier.
			MapPathfind.Instance.RequestPathfind(order, pathfindPriority);
		}
	}

	public FleetOrder IssueMoveOrder(
		Vector3d universalPosition,
		Quaternion globalRotation,
		enumFleetOrderIssueType issueType,
		enumPathfindingRequestPriority pathfindPriority,
		float speedLimit,
		int id)
	{
		ObjectId fleetOrderId = null;
		// An id of 0 asks for a newly generated ObjectId; any other value is wrapped as given. The
		// other int overloads follow the same rule.
		if (id == 0)
		{
			fleetOrderId = new ObjectId(true);
		}
		else
		{
			fleetOrderId = new ObjectId(id);
		}
		return IssueMoveOrder(universalPosition, globalRotation, issueType, pathfindPriority, speedLimit, fleetOrderId);
	}

	public FleetOrder IssueMoveOrder(
		Vector3d universalPosition,
		Quaternion globalRotation,
		enumFleetOrderIssueType issueType,
		enumPathfindingRequestPriority pathfindPriority,
		float speedLimit,
		ObjectId id)
	{

		// Outside adventure mode the target is pulled onto the board before the altitude rules
		// apply.
		if (!InstanceSpecification.i.Header.IsAdventure)
		{
			universalPosition = WorldSpecification.i.BoardLayout.KeepOnBoard(universalPosition);
		}

		if (_fleet.GroundLocked)
		{
			// Ground-locked fleets take the terrain height, floored at 0; e.g. terrain at -30
			// gives y = 0, whatever y was asked for.
			universalPosition.y = Mathf.Max(0, StaticTerrainAltitude.AltitudeForUniversalPosition(universalPosition));
		}
		else
		{
			// Other fleets keep the requested height unless it is above MaximumAltitude, e.g. 900
			// with a maximum of 500 becomes 500.
			universalPosition.y = Math.Min(universalPosition.y, _fleet.MaximumAltitude);
		}

		// The target is a constant transform, so this order's end point never moves after it is
		// issued.
		var order = new FleetOrder(
		
		new UniversalTransformReturnConstant(new UniversalTransform(universalPosition, globalRotation)),
		new AuxPacket(_fleet), id) { SpeedLimit = speedLimit };

		AddOrder(order, issueType, pathfindPriority);

		return order;
	}

	// defaults to looking towards the target position
	public FleetOrder IssueMoveOrder(Vector3d universalPosition, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		ObjectId fleetOrderId = null;
		if (id == 0)
		{
			fleetOrderId = new ObjectId(true);
		}
		else
		{
			fleetOrderId = new ObjectId(id);
		}
		return IssueMoveOrder(universalPosition, issueType, pathfindPriority, speedLimit, fleetOrderId);
	}
	public FleetOrder IssueMoveOrder(Vector3d universalPosition, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, ObjectId id)
	{
		// Faces the new point from where the fleet is now, with world up as the up vector, and
		// drops to single precision for the rotation maths.
		var look = (universalPosition - _iCurrentPosition.GetUniversalPosition()).ToSingle().normalized;
		var q = QuaternionExtensions.LookRotation(look, Vector3.up);
		return IssueMoveOrder(universalPosition, q, issueType, pathfindPriority, speedLimit, id);
	}

	public FleetOrder IssueMoveOrder(Fleet targetF, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		ObjectId fleetOrderId = null;
		if (id == 0)
		{
			fleetOrderId = new ObjectId(true);
		}
		else
		{
			fleetOrderId = new ObjectId(id);
		}
		return IssueMoveOrder(targetF, issueType, pathfindPriority, speedLimit, fleetOrderId);
	}

	public FleetOrder IssueMoveOrder(Fleet targetF, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, ObjectId id)
	{
		// A null target leaves the queue untouched and returns null.
		if (targetF == null)
		{
			return null;
		}

		// This order's point follows the target fleet, which is why UpdateFleetBasedOrders has to
		// check its path again later.
		var order = new FleetOrder(
			new UniversalTransformReturnFleet(targetF),
			new AuxPacket(_fleet), id) { SpeedLimit = speedLimit };

		AddOrder(order, issueType, pathfindPriority);

		return order;

	}

	// we watch to see if the fleets have moved since the orders were first drawn
	// this could be because of the player or random speed changes
	public void UpdateFleetBasedOrders()
	{
		_tempList.Clear();
		var f = Orders.GetFullChainOfOrders(_tempList);
		for (int i = 0; i < f.Count; i++)
		{
			var o = f[i];

			// not a loop, check start and end
			// TimesReachedMetric exists because during saving/loading on the server loops are left with an extra order at the start
			// resend this order to be planned
			if (o.Last.OrderType != ForceOrderType.NoPreference || (int)o.Point.OrderType != (int)ForceOrderType.NoPreference)
			{
				// When the order's start is tied to this fleet, only the end position goes to
				// IsNewPathNeeded; otherwise the start and end are both compared.
				if (o.Last.IsRelativeTo(_fleet))
				{
					if (o.AuxPacket.IsNewPathNeeded(o.Point.UniversalTransform.UniversalPosition))
					{
						MapPathfind.Instance.RequestPathfind(o, enumPathfindingRequestPriority.JoinQueue);
					}
				}
				else
				{
					if (o.AuxPacket.IsNewPathNeeded(o.Last.UniversalTransform.UniversalPosition, o.Point.UniversalTransform.UniversalPosition))
					{
						MapPathfind.Instance.RequestPathfind(o, enumPathfindingRequestPriority.JoinQueue);
					}
				}
			}
			else if (o.TimesReachedMetric >= 1)
			{
				if (o.AuxPacket.IsNewPathNeeded(o.Last.UniversalTransform.UniversalPosition, o.Point.UniversalTransform.UniversalPosition))
				{
					MapPathfind.Instance.RequestPathfind(o, enumPathfindingRequestPriority.JoinQueue);
				}
			}
		}
	}

	public void CreateMoveOrderLoop(int index, enumPathfindingRequestPriority pathfindPriority)
	{
		// apply pathfinding to the looped orders
		var order = Orders.MakeLoop(-1, index);
		if (order != null)
		{
			MapPathfind.Instance.RequestPathfind(order, enumPathfindingRequestPriority.FlushAndRun);
		}
	}

	// looped
	public int LoopIndex()
	{
		// Returns -1 when there is no order or the final route entry links nowhere. Otherwise it
		// returns the position of the entry it links back to, e.g. route A, B, C with C linking to
		// B gives 1.
		if (!Orders.HasOrder)
		{
			return -1;
		}
		else if (Orders.Route.Last().Next == null)
		{
			return -1;
		}
		else
		{
			var firstLooped = Orders.Route.Last().Next;
			return Orders.Route.IndexOf(firstLooped);
		}
	}

	public void Client_OrderMarkedAsCompleted()
	{
		// A false result means no order could be marked reached; it is only logged, and the queue
		// is left unchanged.
		if (Orders.SimulateOrderReached() == false)
		{
			AdvLogger.LogError(_fleet.Name + " was told that an order was completed but could not find one to mark as complete", LogOptions.NetworkAndUnityDebug);
		}
	}
}
