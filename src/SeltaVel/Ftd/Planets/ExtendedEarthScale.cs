/*
 * Two scale modes; InGame is 0, the default.
 */
namespace SeltaVel.Ftd.Planets
{
	public enum ExtendedEarthScale
	{
		InGame,
		Map
	}
}
