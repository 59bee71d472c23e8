using System.Collections.Generic;

namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// A queue that items can join and leave at either end.
	/// </summary>
	public class Deque<T>
	{
		private readonly LinkedList<T> _items = new LinkedList<T>();

		public int Count => _items.Count;

		public void PushBack(T item)
		{
			_items.AddLast(item);
		}

		public void PushFront(T item)
		{
			_items.AddFirst(item);
		}

		public T PopFront()
		{
			T item = _items.First.Value;
			_items.RemoveFirst();
			return item;
		}

		public T PopBack()
		{
			T item = _items.Last.Value;
			_items.RemoveLast();
			return item;
		}

		public void Clear()
		{
			_items.Clear();
		}
	}
}
