// Replacement for the framework's Maths helpers, written from their callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Help
{
	public static class Maths
	{
		/// <summary>True when every element equals the first (and so when there are none or one).</summary>
		public static bool AllEqual<T>(T[] values)
		{
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			for (int i = 1; i < values.Length; i++)
			{
				if (!comparer.Equals(values[i], values[0]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
