// Replacement for the framework's list of value-type orders, written from the callers of AiExecutionReturn.
using System;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// A growing list of orders whose items are handed out by reference, so a caller can work on
	/// an order in place.
	/// </summary>
	public class OrderList<T>
	{
		private T[] _items = new T[4];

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

		public void Add(T item)
		{
			if (Count == _items.Length)
			{
				Array.Resize(ref _items, _items.Length * 2);
			}
			_items[Count++] = item;
		}
	}
}
