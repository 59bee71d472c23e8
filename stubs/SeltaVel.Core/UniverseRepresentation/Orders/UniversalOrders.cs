// Replacement for the framework's UniversalOrders (a route of orders to places in the universe), written from its callers.
using SeltaVel.Ai.FormationSpecific;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public class UniversalOrders<TAux> : Orders<IUniversalTransformReturn, UniversalTransform, TAux>, IOrderInterface where TAux : class, IAuxOrderPacket
	{
		public UniversalOrders(IUniversalTransformReturn self)
			: base(self)
		{
		}

		public IUniversalTransformReturn CurrentPoint
		{
			get { return Route.Count > 0 ? Route[0].Point : null; }
		}

		protected override UniversalTransform TransformOf(IUniversalTransformReturn point)
		{
			return point.UniversalTransform;
		}

		/// <summary>
		/// True when the mover is within the distance of the current order's point (measured across the ground). With
		/// moveOn the route then moves on to the next order; otherwise the order is only marked as reached.
		/// </summary>
		public bool AssessOrderReached(UniversalFrame frame, float distance, bool moveOn)
		{
			if (Route.Count == 0 || !Self.Valid || !Route[0].Point.Valid)
			{
				return false;
			}
			Vector3d offset = Route[0].Point.UniversalTransform.UniversalPosition - Self.UniversalTransform.UniversalPosition;
			if (offset.magnitudeNoY > distance)
			{
				return false;
			}
			if (moveOn)
			{
				MoveOn();
			}
			else
			{
				MarkArrived();
			}
			return true;
		}

		/// <summary>The index of the first order (the last one left out) whose point is within the distance of the given place, or -1.</summary>
		public int IndexOfOrderCloseToThisPointNotIncludingLastOne(UniversalTransform place, float distance)
		{
			for (int i = 0; i < Route.Count - 1; i++)
			{
				if (Vector3d.Distance(Route[i].Point.UniversalTransform.UniversalPosition, place.UniversalPosition) <= distance)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
