// Replacement for the framework's BinaryHeap (a priority queue that hands back its smallest item first), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	public class BinaryHeap<T> where T : IComparable<T>
	{
		private readonly List<T> _items = new List<T>();

		public int Count => _items.Count;

		public void Insert(T item)
		{
			_items.Add(item);
			int child = _items.Count - 1;
			while (child > 0)
			{
				int parent = (child - 1) / 2;
				if (_items[child].CompareTo(_items[parent]) >= 0)
				{
					break;
				}
				Swap(child, parent);
				child = parent;
			}
		}

		/// <summary>
		/// Takes out the smallest item; false when the heap is empty.
		/// </summary>
		public bool Pop(ref T item)
		{
			if (_items.Count == 0)
			{
				return false;
			}
			item = _items[0];
			int last = _items.Count - 1;
			_items[0] = _items[last];
			_items.RemoveAt(last);
			int parent = 0;
			while (true)
			{
				int left = parent * 2 + 1;
				if (left >= _items.Count)
				{
					break;
				}
				int smallest = left;
				int right = left + 1;
				if (right < _items.Count && _items[right].CompareTo(_items[left]) < 0)
				{
					smallest = right;
				}
				if (_items[smallest].CompareTo(_items[parent]) >= 0)
				{
					break;
				}
				Swap(parent, smallest);
				parent = smallest;
			}
			return true;
		}

		private void Swap(int a, int b)
		{
			T temp = _items[a];
			_items[a] = _items[b];
			_items[b] = temp;
		}
	}
}
