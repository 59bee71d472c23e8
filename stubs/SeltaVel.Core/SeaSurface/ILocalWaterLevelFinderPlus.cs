// Replacement for the framework's ILocalWaterLevelFinderPlus (a water level finder that samples the sea under a set of points of a construct), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.SeaSurface
{
	public interface ILocalWaterLevelFinderPlus<T> : ILocalWaterLevelFinder
	{
		/// <summary>Samples the water level under the points again.</summary>
		void UpdateAll(bool possiblyInWater, List<T> points, CalculationParameters parameters);

		void CleanUp();
	}
}
