/*
 * Three ways build mode can be stopped; value 0, and so the default, is VehicleBeingDestroyed.
 */
namespace SeltaVel.Ftd.Avatar.Build
{
	public enum StopBuildModeType
	{
		VehicleBeingDestroyed,
		ManualInOut,
		GameHasForcedAStop
	}
}
