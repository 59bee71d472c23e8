/*
 * Exposes an ILocalWaterLevelFinder and a read-only IsPossiblyInWater flag.
 */
using SeltaVel.Core.SeaSurface;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Water
{
	public interface IWaterLevelRestricted : IRestrictedModuleInterface
	{
		ILocalWaterLevelFinder WaterLevelFinder { get; }

		bool IsPossiblyInWater { get; }
	}
}
