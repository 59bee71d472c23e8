/*
 * Order-queue contract for a fleet: the UniversalOrders collection, the count, position and
 * rotation of the current or an indexed order, the distance to it, three IssueMoveOrder overloads,
 * and a looping chain of move orders.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Pathfinding;
using System;
using UnityEngine;

public interface I_fleetOrders
{
	UniversalOrders<AuxPacket> Orders { get; }

	int GetNumberOfOrders();

	Vector3d GetOrderUniversalPosition();

	Vector3d GetOrderUniversalPosition(int index);

	Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> GetOrder();

	/// <summary>
	/// The Obsolete attribute makes every call site of this indexed overload draw a warning, while
	/// the parameterless GetOrder above stays unmarked.
	/// </summary>
	[Obsolete("Use Orders.GetFullChainOfOrders() and work with that.")]
	Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> GetOrder(int index);

	Quaternion GetOrderGlobalRotation();

	Quaternion GetOrderGlobalRotation(int index);

	float GetDistanceFromOrder();

	/// <summary>
	/// All three overloads default id to 0. C# bakes that default into each call site, so changing
	/// it needs callers rebuilt, and calls made through this interface use the interface's default.
	/// </summary>
	Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> IssueMoveOrder(Vector3d universalPosition, Quaternion globalRotation, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id = 0);

	Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> IssueMoveOrder(Vector3d universalPosition, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id = 0);

	/// <summary>
	/// This overload targets a Fleet instead of a Vector3d point, and takes no rotation.
	/// </summary>
	Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> IssueMoveOrder(Fleet F, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id = 0);

	void CreateMoveOrderLoop(int index, enumPathfindingRequestPriority pathfindPriority);

	int LoopIndex();
}
