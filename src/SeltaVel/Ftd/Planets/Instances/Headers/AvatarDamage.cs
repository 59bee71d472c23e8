/*
 * Two damage settings; Full is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum AvatarDamage
	{
		Full,
		Off
	}
}
