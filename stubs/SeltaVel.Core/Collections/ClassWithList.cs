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

		public void CleanUp()
		{
			Objects.Clear();
		}
	}
}
