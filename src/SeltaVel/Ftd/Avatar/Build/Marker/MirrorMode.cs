/*
 * Three lower-case mirror modes; off is value 0 and so the default.
 */
namespace SeltaVel.Ftd.Avatar.Build.Marker
{
	public enum MirrorMode
	{
		off,
		edge,
		centre
	}
}
