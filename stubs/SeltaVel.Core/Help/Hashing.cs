// Replacement for the framework's Hashing helpers (a hash of part of an array, to compare copies held in different places), written from their callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Help
{
	public static class Hashing
	{
		/// <summary>Adds the value to the hash (FNV-1a style), the same on every machine.</summary>
		public static uint Combine(uint hash, uint value)
		{
			unchecked
			{
				return (hash ^ value) * 16777619u;
			}
		}

		/// <summary>A hash of the elements from start up to (not including) end, taken backwards when reverse is set.</summary>
		public static int Hash<T>(IList<T> array, int start, int end, bool reverse = false)
		{
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			return Hash(array, start, end, x => comparer.GetHashCode(x), reverse);
		}

		/// <summary>The same, with each element's own hash given by the caller (nulls count as 0).</summary>
		public static int Hash<T>(IList<T> array, int start, int end, Func<T, int> elementHash, bool reverse = false)
		{
			int from = Math.Max(0, start);
			int to = Math.Min(array.Count, end);
			unchecked
			{
				int hash = 17;
				for (int n = 0; n < to - from; n++)
				{
					int i = reverse ? to - 1 - n : from + n;
					hash = hash * 31 + (array[i] == null ? 0 : elementHash(array[i]));
				}
				return hash;
			}
		}
	}
}
