/*
 * Mirror planes with distinct power-of-two values, so rightup combined with forwardright gives 6
 * and can still be told apart.
 */
namespace SeltaVel.Ftd.Avatar.Build.Marker
{
	public enum MirrorPlane
	{
		none = 0,
		forwardup = 1,
		rightup = 2,
		forwardright = 4
	}
}
