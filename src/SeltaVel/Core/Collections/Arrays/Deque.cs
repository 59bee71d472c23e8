using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// A queue that items can join and leave at either end.
	/// </summary>
	public class Deque<T>
	{
		private readonly LinkedList<T> _items = new LinkedList<T>();

		public Deque()
		{
			CanGrow = true;
		}

		/// <summary>
		/// A deque made for about capacity items; one that cannot grow refuses items beyond it.
		/// </summary>
		public Deque(int capacity, bool canGrow)
		{
			Capacity = capacity;
			CanGrow = canGrow;
		}

		public int Capacity { get; private set; }

		public bool CanGrow { get; private set; }

		public int Count => _items.Count;

		public void PushBack(T item)
		{
			MakeRoom();
			_items.AddLast(item);
		}

		public void PushFront(T item)
		{
			MakeRoom();
			_items.AddFirst(item);
		}

		private void MakeRoom()
		{
			if (_items.Count < Capacity)
			{
				return;
			}
			if (!CanGrow)
			{
				throw new InvalidOperationException("The deque is full and cannot grow");
			}
			Capacity = Math.Max(1, Capacity * 2);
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
