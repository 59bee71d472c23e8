// Replacement for the framework's SimpleSafeCollection (a list gathered anew and then published, safe to read while the next gathering goes on), written from its callers.
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	public class SimpleSafeCollection<T> : ISimpleSafeCollection<T>
	{
		readonly List<T> _gathering;
		readonly bool _preventDuplicates;
		readonly object _sync = new object();
		List<T> _published;

		public SimpleSafeCollection(int capacity, bool preventDuplicates = false)
		{
			_gathering = new List<T>(capacity);
			_published = new List<T>(capacity);
			_preventDuplicates = preventDuplicates;
		}

		/// <summary>A collection published at once with the given items.</summary>
		public SimpleSafeCollection(T[] items)
		{
			_gathering = new List<T>(items);
			_published = new List<T>(items);
		}

		public int Count => _published.Count;

		public T this[int index] => _published[index];

		/// <summary>Whether the gathering under way holds the item (callers ask it before adding, to add each item once).</summary>
		public bool Contains(T item)
		{
			lock (_sync)
			{
				return _gathering.Contains(item);
			}
		}

		public void Add(T item)
		{
			lock (_sync)
			{
				if (_preventDuplicates && _gathering.Contains(item))
				{
					return;
				}
				_gathering.Add(item);
			}
		}

		public void Remove(T item)
		{
			lock (_sync)
			{
				_gathering.Remove(item);
			}
		}

		public void Clear()
		{
			lock (_sync)
			{
				_gathering.Clear();
			}
		}

		public void Done()
		{
			lock (_sync)
			{
				_published = new List<T>(_gathering);
			}
		}

		public ISimpleSafeCollection<T> CleanUp()
		{
			lock (_sync)
			{
				_gathering.Clear();
				_published = new List<T>();
			}
			return null;
		}

		public SafeEnumerator<T> GetEnumerator()
		{
			return new SafeEnumerator<T>(_published);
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
