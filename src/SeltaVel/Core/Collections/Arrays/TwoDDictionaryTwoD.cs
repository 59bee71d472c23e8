using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections.Arrays
{
	/// <summary>
	/// Values kept at whole-number positions in 2D, as a dictionary by x of dictionaries by y.
	/// </summary>
	public class TwoDDictionaryTwoD<T> : IStorageTwoD<T>
	{
		public Dictionary<int, Dictionary<int, T>> myDictionary = new Dictionary<int, Dictionary<int, T>>();

		public T Read(int x, int y)
		{
			T value;
			TryRead(x, y, out value);
			return value;
		}

		public bool TryRead(int x, int y, out T value)
		{
			Dictionary<int, T> column;
			if (myDictionary.TryGetValue(x, out column))
			{
				return column.TryGetValue(y, out value);
			}
			value = default(T);
			return false;
		}

		/// <summary>
		/// Whether the test holds for the value at the position (default(T) when nothing is there).
		/// </summary>
		public bool Is(int x, int y, Func<T, bool> test)
		{
			return test(Read(x, y));
		}

		public void Write(int x, int y, T value)
		{
			Dictionary<int, T> column;
			if (!myDictionary.TryGetValue(x, out column))
			{
				column = new Dictionary<int, T>();
				myDictionary[x] = column;
			}
			column[y] = value;
		}

		public void Clear()
		{
			myDictionary.Clear();
		}

		/// <summary>
		/// Empties every column but keeps the columns themselves.
		/// </summary>
		public void ClearLowestLevel()
		{
			foreach (Dictionary<int, T> column in myDictionary.Values)
			{
				column.Clear();
			}
		}
	}
}
