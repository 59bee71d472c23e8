/*
 * Two requirement settings; None is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum HeartStoneRequirement
	{
		None,
		Standard
	}
}
