/*
 * Two directions; Across is 0, so it is the default.
 */
namespace SeltaVel.Ftd.Terrain
{
	public enum Direction
	{
		Across,
		Down
	}
}
