/*
 * Four clean-up settings, valued 0 to 3; Off is default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum ConstructableCleanUp
	{
		Off,
		Ai,
		All,
		AllHeartStone
	}
}
