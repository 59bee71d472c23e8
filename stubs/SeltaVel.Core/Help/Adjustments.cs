// Replacement for the framework's Adjustments helpers, written from their callers.
using System;

namespace SeltaVel.Core.Help
{
	public static class Adjustments
	{
		/// <summary>The base value multiplied by the factor once for each of the count (base × factor^count).</summary>
		public static float BiM(float baseValue, int count, float factor)
		{
			return baseValue * (float)Math.Pow(factor, count);
		}
	}
}
