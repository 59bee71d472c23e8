// Replacement for the framework's ISimpleSafeCollection (a list gathered anew and then published, safe to read while the next gathering goes on), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	public interface ISimpleSafeCollection<T> : IEnumerable<T>
	{
		/// <summary>How many items were published by the last Done.</summary>
		int Count { get; }

		T this[int index] { get; }

		/// <summary>Whether the gathering under way holds the item.</summary>
		bool Contains(T item);

		/// <summary>Adds to the gathering under way.</summary>
		void Add(T item);

		void Remove(T item);

		/// <summary>Starts a new gathering.</summary>
		void Clear();

		/// <summary>Publishes what has been gathered.</summary>
		void Done();

		/// <summary>Walks the items published by the last Done.</summary>
		new SafeEnumerator<T> GetEnumerator();

		/// <summary>Empties both the gathering and what was published; hands back null for the holder to drop its reference.</summary>
		ISimpleSafeCollection<T> CleanUp();
	}
}
