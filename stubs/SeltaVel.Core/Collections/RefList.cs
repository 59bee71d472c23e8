// Replacement for the framework's RefList, written from its callers.
using System;

namespace SeltaVel.Core.Collections
{
	/// <summary>
	/// A growing array of structs handed out by reference. Clear and RemoveLast keep the slots, so what a slot
	/// holds (its lists) is reused by the next Add.
	/// </summary>
	public class RefList<T>
	{
		T[] _items = new T[4];

		public int Count { get; private set; }

		public ref T this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
				{
					throw new ArgumentOutOfRangeException(nameof(index));
				}
				return ref _items[index];
			}
		}

		/// <summary>Adds a slot at the end and returns it to be filled in.</summary>
		public ref T Add()
		{
			if (Count == _items.Length)
			{
				Array.Resize(ref _items, _items.Length * 2);
			}
			Count++;
			return ref _items[Count - 1];
		}

		public void RemoveLast()
		{
			if (Count > 0)
			{
				Count--;
			}
		}

		public void Clear()
		{
			Count = 0;
		}

		public bool Contains(ref T item, RefEqualityComparison<T> equals)
		{
			for (int i = 0; i < Count; i++)
			{
				if (equals(ref _items[i], ref item))
				{
					return true;
				}
			}
			return false;
		}
	}
}
