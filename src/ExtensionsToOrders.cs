/*
 * Helpers over orders that carry an AuxPacket. A is the order's previous point (Last) and B is its
 * target point (Point), given either as universal positions or as map-array cells.
 * ReturnNextUniversalWaypoint steers a mover along the AuxPacket's node path toward B.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.FromTheDepths.Planets.Map;

public static class ExtensionsToOrders
{
	public static Vector3i A(this Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> obj)
	{
		return MapToWorld.UniversalPositionToMapArray(global::ExtensionsToOrders.universalPositionA(obj));
	}

	public static Vector3i B(this Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> obj)
	{
		return MapToWorld.UniversalPositionToMapArray(global::ExtensionsToOrders.universalPositionB(obj));
	}

	public static Vector3d universalPositionA(this Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> obj)
	{
		return obj.Last.UniversalTransform.UniversalPosition;
	}

	public static Vector3d universalPositionB(this Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> obj)
	{
		return obj.Point.UniversalTransform.UniversalPosition;
	}

	/// <summary>
	/// With no AuxPacket or no nodes, it returns the order's target directly and done stays false.
	/// Otherwise it returns the next node. If the mover has reached that node (judged from the
	/// completed node) and CycleToNextNode returns true, done becomes true. The returned position
	/// is still the node read before cycling.
	/// </summary>
	public static Vector3d ReturnNextUniversalWaypoint(this Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> obj, Vector3d currentUniversalPosition, float distance, out bool done)
	{
		done = false;
		Vector3d universalPosition = obj.Point.UniversalTransform.UniversalPosition;
		if (obj.AuxPacket == null || obj.AuxPacket.NodeManager.NodeCount == 0)
		{
			return universalPosition;
		}
		universalPosition = obj.AuxPacket.NodeManager.NextNode.universalPosition;
		if (WaypointCompletion.AssessWaypointReached(currentUniversalPosition, obj.AuxPacket.NodeManager.CompletedNode.universalPosition, obj.AuxPacket.NodeManager.NextNode.universalPosition, distance, true) && obj.AuxPacket.NodeManager.CycleToNextNode())
		{
			done = true;
		}
		return universalPosition;
	}
}
