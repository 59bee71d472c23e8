// Replacement for the framework's IBuoyancyCalculator (works out how much of a construct is under water, and where), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.SeaSurface;

namespace SeltaVel.Core.Buoyancy
{
	public interface IBuoyancyCalculator
	{
		BuoyancyCalculationType CalculationType { get; }

		/// <summary>The results of the last calculation.</summary>
		IReadOnlyList<BuoyancyBit> Bits { get; }

		/// <summary>Works the results out again against the water levels the finder gives, unless stopped.</summary>
		void KickOffIfNeccessary(ILocalWaterLevelFinder waterLevelFinder);

		void Stop();

		void CleanUpOnDestroy();
	}
}
