using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// Values kept at whole-number positions in 3D, holding only the positions written to, so it
	/// suits large sparse spaces. Positions must lie within about a million of the origin.
	/// </summary>
	public class ThreeDDictionary<T> : IStorage<T>
	{
		private readonly Dictionary<long, T> _values;

		public ThreeDDictionary(int capacity)
		{
			_values = new Dictionary<long, T>(capacity);
		}

		public ThreeDDictionary() : this(16)
		{
		}

		public int Count => _values.Count;

		private static long Key(int x, int y, int z)
		{
			return (((long)(x & 0x1FFFFF)) << 42) | (((long)(y & 0x1FFFFF)) << 21) | (long)(z & 0x1FFFFF);
		}

		public T Read(Vector3i position)
		{
			return Read(position.x, position.y, position.z);
		}

		public T Read(int x, int y, int z)
		{
			T value;
			_values.TryGetValue(Key(x, y, z), out value);
			return value;
		}

		/// <summary>
		/// Whether the test holds for the value at the position (default(T) when nothing is there).
		/// </summary>
		public bool Is(int x, int y, int z, Func<T, bool> test)
		{
			return test(Read(x, y, z));
		}

		public bool TryRead(Vector3i position, out T value)
		{
			return TryRead(position.x, position.y, position.z, out value);
		}

		public bool TryRead(int x, int y, int z, out T value)
		{
			return _values.TryGetValue(Key(x, y, z), out value);
		}

		public void Write(Vector3i position, T value)
		{
			Write(position.x, position.y, position.z, value);
		}

		public void Write(int x, int y, int z, T value)
		{
			_values[Key(x, y, z)] = value;
		}

		public void RemoveAt(Vector3i position)
		{
			RemoveAt(position.x, position.y, position.z);
		}

		public void RemoveAt(int x, int y, int z)
		{
			_values.Remove(Key(x, y, z));
		}

		public void Clear()
		{
			_values.Clear();
		}

		public void ClearLowestLevel()
		{
			_values.Clear();
		}
	}
}
