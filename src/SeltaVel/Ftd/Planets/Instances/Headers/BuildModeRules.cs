/*
 * Two build mode rules; Enabled is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum BuildModeRules
	{
		Enabled,
		Disabled
	}
}
