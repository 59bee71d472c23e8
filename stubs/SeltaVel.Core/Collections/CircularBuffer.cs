// Replacement for the framework's CircularBuffer (keeps the last records up to a size, overwriting the oldest), written from its callers and subclasses.
using System;

namespace SeltaVel.Core.Collections
{
	public class CircularBuffer<T>
	{
		protected readonly T[] Buffer;

		public CircularBuffer(int size)
		{
			Buffer = new T[size];
		}

		/// <summary>How many records the buffer holds at most.</summary>
		public int Size => Buffer.Length;

		/// <summary>How many records have been added since the buffer was made or cleared.</summary>
		public int CurrentRecord { get; private set; }

		public void Add(T item)
		{
			Buffer[CurrentRecord % Buffer.Length] = item;
			CurrentRecord++;
		}

		/// <summary>A record counted back from the newest (0 is the newest); a slot not written yet holds the default.</summary>
		public T GetByOffsetFromCurrent(int offset)
		{
			return Buffer[((CurrentRecord - 1 - offset) % Buffer.Length + Buffer.Length) % Buffer.Length];
		}

		public void Clear()
		{
			Array.Clear(Buffer, 0, Buffer.Length);
			CurrentRecord = 0;
		}

		/// <summary>As Clear.</summary>
		public void Reset()
		{
			Clear();
		}

		public CircularBuffer<T> DeepCopy()
		{
			CircularBuffer<T> copy = new CircularBuffer<T>(Buffer.Length);
			Array.Copy(Buffer, copy.Buffer, Buffer.Length);
			copy.CurrentRecord = CurrentRecord;
			return copy;
		}
	}
}
