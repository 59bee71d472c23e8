/*
 * Three status results valued 0 to 2; AlreadyRunning is default.
 */
namespace SeltaVel.Ftd.Terrain
{
	public enum Status
	{
		AlreadyRunning,
		NothingToRun,
		Accepted
	}
}
