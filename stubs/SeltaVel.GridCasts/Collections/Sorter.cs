// Replacement for the framework's Sorter (items gathered with a key, handed back in order of the key), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.GridCasts.Collections
{
	public class Sorter<T, TKey> where TKey : IComparable<TKey>
	{
		private readonly List<KeyValuePair<TKey, T>> _items;

		public Sorter(int initialSize)
		{
			_items = new List<KeyValuePair<TKey, T>>(initialSize);
		}

		public void Add(T item, TKey key)
		{
			_items.Add(new KeyValuePair<TKey, T>(key, item));
		}

		/// <summary>The items, lowest key first; items with equal keys keep the order they were added in.</summary>
		public List<T> Sort()
		{
			List<KeyValuePair<TKey, T>> ordered = new List<KeyValuePair<TKey, T>>(_items);
			for (int i = 1; i < ordered.Count; i++)
			{
				KeyValuePair<TKey, T> item = ordered[i];
				int j = i - 1;
				while (j >= 0 && ordered[j].Key.CompareTo(item.Key) > 0)
				{
					ordered[j + 1] = ordered[j];
					j--;
				}
				ordered[j + 1] = item;
			}
			List<T> result = new List<T>(ordered.Count);
			foreach (KeyValuePair<TKey, T> item in ordered)
			{
				result.Add(item.Value);
			}
			return result;
		}
	}
}
