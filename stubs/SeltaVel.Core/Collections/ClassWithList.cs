// Replacement for the framework's ClassWithList (a list of objects of one kind), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	public class ClassWithList<T>
	{
		public List<T> Objects { get; } = new List<T>();

		public int Count => Objects.Count;

		public T this[int index] => Objects[index];

		public void Add(T item)
		{
			Objects.Add(item);
		}

		public void Remove(T item)
		{
			Objects.Remove(item);
		}

		/// <summary>Empties the list; hands back null for the holder to drop its reference.</summary>
		public ClassWithList<T> CleanUp()
		{
			Objects.Clear();
			return null;
		}
	}
}
