// Replacement for the framework's extension methods on random number sources, written from their callers.
using SeltaVel.Core.Help;

namespace SeltaVel.Core.CSharp
{
	public static class RandomExtensions
	{
		/// <summary>A random number from min (inclusive) to max (exclusive).</summary>
		public static float NextFloat(this System.Random random, float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static float NextFloat(Aux.RandomSource random, float min, float max)
		{
			return random.NextFloat(min, max);
		}
	}
}
