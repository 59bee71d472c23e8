/*
 * Two map access settings; Enabled is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum AccessToMap
	{
		Enabled,
		Disabled
	}
}
