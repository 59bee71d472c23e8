// Replacement for the framework's extensions on sequences, written from their callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.CSharp
{
	public static class EnumerableExtensions
	{
		/// <summary>Every item but the last.</summary>
		public static IEnumerable<T> NotLast<T>(this IEnumerable<T> source)
		{
			bool any = false;
			T previous = default(T);
			foreach (T item in source)
			{
				if (any)
				{
					yield return previous;
				}
				previous = item;
				any = true;
			}
		}

		/// <summary>Calls the action with each item and its index, in order.</summary>
		public static void Each<T>(this IEnumerable<T> items, Action<T, int> action)
		{
			int i = 0;
			foreach (T item in items)
			{
				action(item, i);
				i++;
			}
		}
	}
}
