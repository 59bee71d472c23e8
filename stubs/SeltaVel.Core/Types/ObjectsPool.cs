// Replacement for the framework's ObjectsPool, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Types
{
	/// <summary>A stack of ready-made objects, filled at the start, that callers take from and give back to.</summary>
	public class ObjectsPool<T> where T : new()
	{
		readonly Stack<T> _available = new Stack<T>();

		public ObjectsPool(int initialSize)
		{
			for (int i = 0; i < initialSize; i++)
			{
				_available.Push(new T());
			}
		}

		public int AvailableObjectsInPool => _available.Count;

		/// <summary>Takes an object from the pool, or makes a new one when the pool is empty.</summary>
		public T Get()
		{
			return _available.Count > 0 ? _available.Pop() : new T();
		}

		public void Store(T item)
		{
			_available.Push(item);
		}
	}
}
