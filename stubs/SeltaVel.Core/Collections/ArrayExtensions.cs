// Replacement for the framework's array extensions, written from their callers.
using System;

namespace SeltaVel.Core.Collections
{
	public static class ArrayExtensions
	{
		/// <summary>A copy of the elements from the start index to the end of the array.</summary>
		public static T[] Slice<T>(this T[] array, int start)
		{
			return Slice(array, start, array.Length - start);
		}

		/// <summary>A copy of count elements from the start index.</summary>
		public static T[] Slice<T>(this T[] array, int start, int count)
		{
			T[] part = new T[count];
			Array.Copy(array, start, part, 0, count);
			return part;
		}
	}
}
