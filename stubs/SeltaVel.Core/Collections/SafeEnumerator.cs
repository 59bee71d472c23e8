// Replacement for the framework's SafeEnumerator (walks the items a safe collection last published), written from its callers.
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	/// <summary>An enumerator over a published list that can also be enumerated itself (for LINQ), each time afresh.</summary>
	public class SafeEnumerator<T> : IEnumerator<T>, IEnumerable<T>
	{
		readonly List<T> _items;
		int _index = -1;

		public SafeEnumerator(List<T> items)
		{
			_items = items;
		}

		public T Current => _items[_index];

		object IEnumerator.Current => Current;

		public bool MoveNext()
		{
			_index++;
			return _index < _items.Count;
		}

		public void Reset()
		{
			_index = -1;
		}

		public void Dispose()
		{
		}

		public SafeEnumerator<T> GetEnumerator()
		{
			return new SafeEnumerator<T>(_items);
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
