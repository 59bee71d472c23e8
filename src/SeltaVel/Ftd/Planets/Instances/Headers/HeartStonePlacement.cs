/*
 * Two placement settings; On is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum HeartStonePlacement
	{
		On,
		Off
	}
}
