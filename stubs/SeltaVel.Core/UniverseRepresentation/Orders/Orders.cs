// Replacement for the framework's Orders (a route of orders for one mover: added to, walked along, looped and cancelled), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public abstract class Orders<TPoint, TTransform, TAux> where TPoint : class where TAux : class, IAuxOrderPacket
	{
		bool _arrived;

		protected Orders(TPoint self)
		{
			Self = self;
		}

		/// <summary>The mover itself, where the first order starts from.</summary>
		public TPoint Self { get; }

		/// <summary>The orders still to do, the current one first.</summary>
		public List<Order<TPoint, TTransform, TAux>> Route { get; } = new List<Order<TPoint, TTransform, TAux>>();

		public TAux DefaultAuxPacket { get; set; }

		public bool HasOrder => Route.Count > 0;

		public bool IsLoop => Route.Count > 0 && Route[Route.Count - 1].Next != null;

		/// <summary>True once any order has been added.</summary>
		public bool AnOrderHasBeenGiven { get; private set; }

		protected abstract TTransform TransformOf(TPoint point);

		/// <summary>Adds an order after the others (onTheEnd), or in place of them all.</summary>
		public void AddOrderOnTheEnd(Order<TPoint, TTransform, TAux> order, bool onTheEnd)
		{
			if (!onTheEnd || IsLoop)
			{
				CancelOrders();
			}
			Order<TPoint, TTransform, TAux> last = GetFinalOrder();
			order.Last = last != null ? last.Point : Self;
			if (last != null)
			{
				last.Next = order;
			}
			Route.Add(order);
			AnOrderHasBeenGiven = true;
			if (Route.Count == 1)
			{
				_arrived = false;
			}
		}

		public void CancelOrders()
		{
			foreach (Order<TPoint, TTransform, TAux> order in Route)
			{
				order.Delete();
			}
			Route.Clear();
			_arrived = false;
		}

		public void CleanUp()
		{
			CancelOrders();
		}

		/// <summary>The current order, and whether it is under way (New) or reached.</summary>
		public OrderValidity GetOrder(out Order<TPoint, TTransform, TAux> order)
		{
			if (Route.Count == 0)
			{
				order = null;
				return OrderValidity.None;
			}
			order = Route[0];
			return _arrived ? OrderValidity.Arrived : OrderValidity.New;
		}

		public Order<TPoint, TTransform, TAux> GetFinalOrder()
		{
			return Route.Count > 0 ? Route[Route.Count - 1] : null;
		}

		/// <summary>The last order's point, or the mover itself when there are no orders.</summary>
		public TPoint GetFinalPoint()
		{
			Order<TPoint, TTransform, TAux> last = GetFinalOrder();
			return last != null ? last.Point : Self;
		}

		public List<Order<TPoint, TTransform, TAux>> GetFullChainOfOrders()
		{
			return GetFullChainOfOrders(new List<Order<TPoint, TTransform, TAux>>());
		}

		/// <summary>Fills the list (emptied first) with the orders in route order and gives it back.</summary>
		public List<Order<TPoint, TTransform, TAux>> GetFullChainOfOrders(List<Order<TPoint, TTransform, TAux>> list)
		{
			list.Clear();
			list.AddRange(Route);
			return list;
		}

		public List<Order<TPoint, TTransform, TAux>> GetFullChain()
		{
			return GetFullChainOfOrders();
		}

		/// <summary>Each leg of the route, from the mover's own place on.</summary>
		public IEnumerable<Pack<TTransform>> EnumeratePoints()
		{
			for (int i = 0; i < Route.Count; i++)
			{
				Order<TPoint, TTransform, TAux> order = Route[i];
				yield return new Pack<TTransform>(TransformOf(order.Last ?? Self), TransformOf(order.Point), i) { IsFirst = i == 0, IsLast = i == Route.Count - 1 };
			}
		}

		/// <summary>Treats the current order as reached and moves on to the next. False when there was no order.</summary>
		public bool SimulateOrderReached()
		{
			if (Route.Count == 0)
			{
				return false;
			}
			MoveOn();
			return true;
		}

		/// <summary>Drops the current order (or, when it is part of the loop, moves it to the end of the route) and starts the next.</summary>
		protected void MoveOn()
		{
			Order<TPoint, TTransform, TAux> done = Route[0];
			done.TimesReachedMetric++;
			Order<TPoint, TTransform, TAux> loopStart = Route[Route.Count - 1].Next;
			Route.RemoveAt(0);
			// Orders before the loop's start are done once; from the loop's start on every order comes round again.
			if (loopStart != null && ReferenceEquals(loopStart, done))
			{
				Route.Add(done);
				done.Next = Route[0];
				done.Last = Route.Count > 1 ? Route[Route.Count - 2].Point : Self;
			}
			else
			{
				done.Delete();
			}
			if (Route.Count > 0)
			{
				Route[0].Last = Self;
			}
			_arrived = false;
		}

		/// <summary>Cancels the order at the given place in the route.</summary>
		public void RemoveOrder(int index)
		{
			if (index < 0 || index >= Route.Count)
			{
				return;
			}
			Order<TPoint, TTransform, TAux> removed = Route[index];
			Order<TPoint, TTransform, TAux> before = index > 0 ? Route[index - 1] : null;
			Order<TPoint, TTransform, TAux> after = index + 1 < Route.Count ? Route[index + 1] : null;
			Route.RemoveAt(index);
			foreach (Order<TPoint, TTransform, TAux> order in Route)
			{
				if (ReferenceEquals(order.Next, removed))
				{
					order.Next = ReferenceEquals(removed.Next, removed) ? null : removed.Next;
				}
			}
			if (after != null)
			{
				after.Last = before != null ? before.Point : Self;
			}
			removed.Delete();
			if (index == 0)
			{
				_arrived = false;
			}
		}

		/// <summary>Marks the current order as reached.</summary>
		protected void MarkArrived()
		{
			_arrived = true;
		}

		/// <summary>Makes the route loop back from its last order to the order at the given index. Gives the order looped back to, or null.</summary>
		public Order<TPoint, TTransform, TAux> MakeLoop(int from, int index)
		{
			if (Route.Count == 0 || index < 0 || index >= Route.Count)
			{
				return null;
			}
			Order<TPoint, TTransform, TAux> last = from >= 0 && from < Route.Count ? Route[from] : Route[Route.Count - 1];
			last.Next = Route[index];
			return Route[index];
		}
	}
}
