/*
 * Three build bar rules, valued 0 to 2; Full is default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum BuildBarRules
	{
		Full,
		InstanceOnly,
		Off
	}
}
