/*
 * Restricted view of the speed module that exposes only the FilteredSpeed reading.
 */
using SeltaVel.Modding;

public interface ITopSpeedAndAltitudeRestricted : IRestrictedModuleInterface
{
	float FilteredSpeed { get; }
}
