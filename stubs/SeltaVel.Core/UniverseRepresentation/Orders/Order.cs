// Replacement for the framework's Order (one leg of a route: from the last point to this point, with its extra data), written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public class Order<TPoint, TTransform, TAux> where TPoint : class where TAux : class, IAuxOrderPacket
	{
		public Order(TPoint point, TAux auxPacket)
		{
			Point = point;
			AuxPacket = auxPacket;
		}

		public Order(TPoint point, TAux auxPacket, ObjectId id)
			: this(point, auxPacket)
		{
			Id = id;
		}

		/// <summary>Names the order, e.g. for matching it with a waypoint.</summary>
		public ObjectId Id { get; set; } = new ObjectId(false);

		/// <summary>The fastest the mover should go while on this order.</summary>
		public float SpeedLimit { get; set; } = float.MaxValue;

		/// <summary>How many times the order's point has been reached (more than once in a loop).</summary>
		public int TimesReachedMetric { get; set; }

		/// <summary>Where the order goes to.</summary>
		public TPoint Point { get; set; }

		/// <summary>Where the order's point is now, when the point gives a universal transform.</summary>
		public TTransform UniversalTransform => Point is IUniversalTransformReturn point && point.UniversalTransform is TTransform transform ? transform : default(TTransform);

		/// <summary>Where the order starts from: the point of the order before, or the mover itself.</summary>
		public TPoint Last { get; set; }

		public TAux AuxPacket { get; set; }

		/// <summary>The order after this one, or null; in a loop the last order's next is an earlier order.</summary>
		public Order<TPoint, TTransform, TAux> Next { get; set; }

		/// <summary>True once the order has been cancelled or completed.</summary>
		public bool Deleted { get; private set; }

		/// <summary>The longest path the mover may take for this order.</summary>
		public float MaxTotalPathLenght { get; set; } = float.PositiveInfinity;

		/// <summary>Marks the order done and releases its extra data.</summary>
		public void Delete()
		{
			if (Deleted)
			{
				return;
			}
			Deleted = true;
			AuxPacket?.FinishedWith();
		}
	}
}
