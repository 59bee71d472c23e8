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

		/// <summary>The base value with the addition added once for each of the count, each addition the multiplier times the one before.</summary>
		public static float BiAM(float baseValue, int count, float addition, float multiplier)
		{
			float value = baseValue;
			float step = addition;
			for (int i = 0; i < count; i++)
			{
				value += step;
				step *= multiplier;
			}
			return value;
		}
	}
}
