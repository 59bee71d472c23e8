/*
 * Seven hit sources valued 0 to 6; Block is default.
 */
namespace SeltaVel.GridCasts
{
	public enum HitSource
	{
		Block,
		MissileAndCram,
		Avatar,
		Shield,
		Balloon,
		Terrain,
		UniversalTarget
	}
}
