/*
 * Reports weighted fuel production efficiency, total fuel production volume per second, and
 * average grounded wheels.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Calculations
{
	public interface IMainCalculationsRestricted : IRestrictedModuleInterface
	{
		float GetWeightedFuelProductionEfficiency();

		float GetTotalFuelProductionVolumePerSecond();

		float AverageGroundedWheels { get; }
	}
}
