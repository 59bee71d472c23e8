using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversalTransforms;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Pathfinding;
using UnityEngine;

/// <summary>
/// Singleton that mirrors waypoint orders between host and clients: fleet move orders, the
/// positions of forces within their fleet and the patrol routes of constructs. Each public entry
/// point either sends the request to the host (on a client) or applies it directly (otherwise).
/// The matching underscore method is what the host runs: it relays the change to everyone, then
/// applies it locally.
/// </summary>
public class AIWaypointControl
{
	private static AIWaypointControl _instance;

	public static AIWaypointControl Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AIWaypointControl();
			}
			return _instance;
		}
	}

	private AIWaypointControl()
	{
	}

	public void IssueFleetMoveOrder(Fleet F, Vector3d universalPosition, Quaternion globalRotation, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, universalPosition, globalRotation, issueType, pathfindPriority, speedLimit, id)));
		}
		if (!Net.IsClient)
		{
			_IssueFleetMoveOrder(F, universalPosition, globalRotation, issueType, pathfindPriority, speedLimit, id);
		}
	}

	public void _IssueFleetMoveOrder(Fleet F, Vector3d universalPosition, Quaternion globalRotation, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		if (F == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, universalPosition, globalRotation, issueType, pathfindPriority, speedLimit, id)));
		}
		F.Get_I_fleetOrders().IssueMoveOrder(universalPosition, globalRotation, issueType, pathfindPriority, speedLimit, id);
	}

	public void IssueFleetMoveOrder(Fleet F, Vector3d universalPosition, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, universalPosition, issueType, pathfindPriority, speedLimit, id)));
		}
		if (!Net.IsClient)
		{
			_IssueFleetMoveOrder(F, universalPosition, issueType, pathfindPriority, speedLimit, id);
		}
	}

	public void _IssueFleetMoveOrder(Fleet F, Vector3d universalPosition, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		if (F == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, universalPosition, issueType, pathfindPriority, speedLimit, id)));
		}
		F.Get_I_fleetOrders().IssueMoveOrder(universalPosition, issueType, pathfindPriority, speedLimit, id);
	}

	/// <summary>
	/// Orders the fleet to follow another fleet.
	/// </summary>
	public void IssueFleetMoveOrder(Fleet F, Fleet targetF, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, targetF, issueType, pathfindPriority, speedLimit, id)));
		}
		if (!Net.IsClient)
		{
			_IssueFleetMoveOrder(F, targetF, issueType, pathfindPriority, speedLimit, id);
		}
	}

	public void _IssueFleetMoveOrder(Fleet F, Fleet targetF, enumFleetOrderIssueType issueType, enumPathfindingRequestPriority pathfindPriority, float speedLimit, int id)
	{
		if (F == null || targetF == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, targetF, issueType, pathfindPriority, speedLimit, id)));
		}
		F.Get_I_fleetOrders().IssueMoveOrder(targetF, issueType, pathfindPriority, speedLimit, id);
	}

	/// <summary>
	/// Makes the fleet's route loop back to the order at the given index. The fleet orders keep
	/// no speed limit for a loop; it is passed on to the clients as the RPC carries it.
	/// </summary>
	public void IssueFleetMoveLoopOrder(Fleet F, int index, enumPathfindingRequestPriority pathfindPriority, float speedLimit)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, index, pathfindPriority, speedLimit)));
		}
		if (!Net.IsClient)
		{
			_IssueFleetMoveLoopOrder(F, index, pathfindPriority, speedLimit);
		}
	}

	public void _IssueFleetMoveLoopOrder(Fleet F, int index, enumPathfindingRequestPriority pathfindPriority, float speedLimit)
	{
		if (F == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueFleetMoveOrder(n, F, index, pathfindPriority, speedLimit)));
		}
		F.Get_I_fleetOrders().CreateMoveOrderLoop(index, pathfindPriority);
	}

	/// <summary>
	/// Only the host decides that an order was reached; it tells the clients so they mark it too.
	/// </summary>
	public void FleetOrderWasReached(FactionObjectId fleetId)
	{
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => ServerOutgoingRpcs.FleetOrderWasReached(n, fleetId)));
		}
	}

	/// <summary>
	/// Gives the force a new place (position and rotation local to its fleet) to move to.
	/// </summary>
	public void IssueForcePositionAndRotationInFleetOrder(Force f, Vector3 p, Quaternion r)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueForcePositionAndRotationInFleetOrder(n, f, p, r)));
		}
		if (!Net.IsClient)
		{
			_IssueForcePositionAndRotationInFleetOrder(f, p, r);
		}
	}

	public void _IssueForcePositionAndRotationInFleetOrder(Force f, Vector3 p, Quaternion r)
	{
		if (f == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueForcePositionAndRotationInFleetOrder(n, f, p, r)));
		}
		f.IdealPositionInFleet = p;
		f.IdealRotationInFleet = r;
	}

	/// <summary>
	/// As IssueForcePositionAndRotationInFleetOrder, with the place given in game world space.
	/// </summary>
	public void IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(Force f, Vector3 p, Quaternion r)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(n, f, p, r)));
		}
		if (!Net.IsClient)
		{
			_IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(f, p, r);
		}
	}

	public void _IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(Force f, Vector3 p, Quaternion r)
	{
		if (f == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssueForcePositionAndRotationInFleetOrderViaGameWorldPositionAndRotation(n, f, p, r)));
		}
		f.IdealPositionInFleet = f.Fleet.GlobalToLocal(p);
		f.IdealRotationInFleet = f.Fleet.GlobalRotationToLocalRotation(r);
	}

	/// <summary>
	/// Puts the force at once at the given game world place within its fleet, and makes that its
	/// ideal place too.
	/// </summary>
	public void SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(Force f, Vector3 p, Quaternion r)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(n, f, p, r)));
		}
		if (!Net.IsClient)
		{
			_SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(f, p, r);
		}
	}

	public void _SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(Force f, Vector3 p, Quaternion r)
	{
		if (f == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(n, f, p, r)));
		}
		f.PositionInFleet = f.Fleet.GlobalToLocal(p);
		f.RotationInFleet = f.Fleet.GlobalRotationToLocalRotation(r);
		f.IdealPositionInFleet = f.PositionInFleet;
		f.IdealRotationInFleet = f.RotationInFleet;
	}

	/// <summary>
	/// Adds a point to the end of the construct's patrol route.
	/// </summary>
	public void IssuePatrolOrder(MainConstruct C, Vector3d universePosition, Quaternion rotation)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssuePatrolOrder(n, C, universePosition, rotation)));
		}
		if (!Net.IsClient)
		{
			_IssuePatrolOrder(C, universePosition, rotation);
		}
	}

	public void _IssuePatrolOrder(MainConstruct C, Vector3d universePosition, Quaternion rotation)
	{
		if (C == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.IssuePatrolOrder(n, C, universePosition, rotation)));
		}
		C.Orders.AddOrderOnTheEnd(new Order<IUniversalTransformReturn, UniversalTransform, AiAuxPacket>(new UniversalTransformReturnConstant(new UniversalTransform(universePosition, rotation)), new AiAuxPacket()), true);
	}

	/// <summary>
	/// Makes the patrol route loop from its last point back to the point at loopFrom.
	/// </summary>
	public void _SetPatrolLoop(MainConstruct C, int loopFrom)
	{
		if (C == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.SetPatrolLoop(n, C, loopFrom)));
		}
		C.Orders.MakeLoop(C.Orders.Route.Count - 1, loopFrom);
	}

	public void _RemovePatrolNode(MainConstruct C, int nodeToRemove)
	{
		if (C == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.RemovePatrolNode(n, C, nodeToRemove)));
		}
		C.Orders.RemoveOrder(nodeToRemove);
	}

	public void DeleteRoute(MainConstruct C)
	{
		if (Net.IsClient)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.DeleteRoute(n, C)));
		}
		if (!Net.IsClient)
		{
			_DeleteRoute(C);
		}
	}

	public void _DeleteRoute(MainConstruct C)
	{
		if (C == null)
		{
			return;
		}
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((NetworkView n) => MixedDirectionRpcs.DeleteRoute(n, C)));
		}
		C.Orders.CancelOrders();
	}
}
