// Replacement for the framework's SortedList<T> (a list kept in its items' own order, sorted again when an item says it changed), written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.Collections
{
	public class SortedList<T> : IList<T>
	{
		readonly List<T> _items = new List<T>();
		bool _unsorted;

		public int Count => _items.Count;

		public T this[int index]
		{
			get
			{
				SortIfNeeded();
				return _items[index];
			}
			set
			{
				SortIfNeeded();
				_items[index] = value;
				_unsorted = true;
			}
		}

		public bool IsReadOnly => false;

		public bool Contains(T item)
		{
			return _items.Contains(item);
		}

		public int IndexOf(T item)
		{
			SortIfNeeded();
			return _items.IndexOf(item);
		}

		/// <summary>Adds the item; the list keeps its own order, so the index is not kept.</summary>
		public void Insert(int index, T item)
		{
			Add(item);
		}

		public void RemoveAt(int index)
		{
			Remove(this[index]);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			SortIfNeeded();
			_items.CopyTo(array, arrayIndex);
		}

		public void Add(T item)
		{
			_items.Add(item);
			if (item is ISortedListItem<T> sortedItem)
			{
				sortedItem.ParentSortedList = this;
			}
			_unsorted = true;
		}

		public bool Remove(T item)
		{
			bool removed = _items.Remove(item);
			if (removed && item is ISortedListItem<T> sortedItem && sortedItem.ParentSortedList == this)
			{
				sortedItem.ParentSortedList = null;
			}
			return removed;
		}

		public void Clear()
		{
			foreach (T item in _items)
			{
				if (item is ISortedListItem<T> sortedItem && sortedItem.ParentSortedList == this)
				{
					sortedItem.ParentSortedList = null;
				}
			}
			_items.Clear();
			_unsorted = false;
		}

		/// <summary>An item's order may have changed: the list is sorted again before it is next read.</summary>
		public void Updated()
		{
			_unsorted = true;
		}

		public IEnumerator<T> GetEnumerator()
		{
			SortIfNeeded();
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>Sorts by the items' own comparison (IComparable); items that have none keep the order they were added in.</summary>
		void SortIfNeeded()
		{
			if (!_unsorted)
			{
				return;
			}
			_unsorted = false;
			if (typeof(IComparable<T>).IsAssignableFrom(typeof(T)) || typeof(IComparable).IsAssignableFrom(typeof(T)))
			{
				List<T> sorted = _items.OrderBy(item => item, Comparer<T>.Default).ToList();
				_items.Clear();
				_items.AddRange(sorted);
			}
		}
	}
}
