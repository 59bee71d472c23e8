// Replacement for the framework's ReallySimpleConcurrentPool (a ring of ready-made objects handed out in turn, from any thread), written from its callers.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple
{
	public class ReallySimpleConcurrentPool<T> where T : class, IReallySimpleRecycle
	{
		readonly T[] _items;
		int _next = -1;
		int _acquired;

		public ReallySimpleConcurrentPool(int size, Func<T> make)
		{
			_items = new T[size];
			for (int i = 0; i < size; i++)
			{
				_items[i] = make();
			}
		}

		public int PoolSize => _items.Length;

		/// <summary>How many objects have been handed out since this was last set (usually to 0).</summary>
		public int Acquired
		{
			get => _acquired;
			set => Interlocked.Exchange(ref _acquired, value);
		}

		/// <summary>The next object of the ring. Once the ring comes round, an object still held is taken back from its user.</summary>
		public T Acquire()
		{
			int index = (int)((uint)Interlocked.Increment(ref _next) % (uint)_items.Length);
			Interlocked.Increment(ref _acquired);
			return _items[index];
		}

		public IEnumerable<T> GetAll()
		{
			return _items;
		}

		/// <summary>Gives back every object in the list, and empties it.</summary>
		public void ClearOutThisList(List<T> list)
		{
			foreach (T item in list)
			{
				item?.Recycle(true);
			}
			list.Clear();
		}
	}
}
