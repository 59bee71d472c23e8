/*
 * Three fog types; Standard is 0 and None is 1.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum FogOfWarType
	{
		Standard,
		None,
		VisibleOrDiscovered
	}
}
