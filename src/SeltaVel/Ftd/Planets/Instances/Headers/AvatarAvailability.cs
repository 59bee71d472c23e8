/*
 * Two availability settings; All is 0, so All is default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum AvatarAvailability
	{
		All,
		None
	}
}
