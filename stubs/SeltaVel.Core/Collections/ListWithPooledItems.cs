// Replacement for the framework's ListWithPooledItems, written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	/// <summary>
	/// A list whose items are made by the list itself: Add hands out a pooled item (or a new one), Clear passes
	/// every item to OnRemove and keeps it in the pool for the next Add.
	/// </summary>
	public class ListWithPooledItems<T> : IEnumerable<T> where T : new()
	{
		readonly List<T> _items = new List<T>();
		readonly Stack<T> _pool = new Stack<T>();

		/// <summary>Called on each item as it leaves the list, to reset it.</summary>
		public Action<T> OnRemove { get; set; }

		public T Add()
		{
			T item = _pool.Count > 0 ? _pool.Pop() : new T();
			_items.Add(item);
			return item;
		}

		public void Clear()
		{
			for (int i = 0; i < _items.Count; i++)
			{
				OnRemove?.Invoke(_items[i]);
				_pool.Push(_items[i]);
			}
			_items.Clear();
		}

		public List<T>.Enumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}
}
