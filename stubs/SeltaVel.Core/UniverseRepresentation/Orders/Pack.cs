// Replacement for the framework's Pack (one leg of a route: where it starts, where it ends and its place in the route), written from its callers.
namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public class Pack<T>
	{
		public T Last { get; }

		public T Next { get; }

		public int Index { get; }

		/// <summary>True for the route's first leg.</summary>
		public bool IsFirst { get; set; }

		/// <summary>True for the route's final leg.</summary>
		public bool IsLast { get; set; }

		public Pack(T last, T next, int index)
		{
			Last = last;
			Next = next;
			Index = index;
		}
	}
}
