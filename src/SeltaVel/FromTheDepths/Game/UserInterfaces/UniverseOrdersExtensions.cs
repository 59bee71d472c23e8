/*
 * Turns a chain of orders into consecutive path segments, each running from the previous point to
 * the next remaining node of every order with an AuxPacket, starting at the caller's position.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Pathfinding;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public static class UniverseOrdersExtensions
	{
		public static IEnumerable<Pack<Vector3d>> GetEnumeratorForAllMapPoints(this UniversalOrders<AuxPacket> obj,
			Vector3d last)
		{
			var ii = 0;
			var first = true;
			var theRoute = obj.GetFullChainOfOrders(new List<Order<IUniversalTransformReturn, UniversalTransform, AuxPacket>>());
			foreach (var order in theRoute.Where(t => t.AuxPacket != null))
			{
				foreach (var node in order.AuxPacket.NodeManager.GetEnumeratorForAllRemainingNodes())
				{
					// With last at A and nodes B then C, this yields A to B at index 0 with
					// IsFirst true, then B to C at index 1.
					yield return new Pack<Vector3d>(last, node.universalPosition, ii++)
					{
						IsFirst = first,
						IsLast = false
					};
					first = false;
					last = node.universalPosition;
				}
			}
		}
	}
}
