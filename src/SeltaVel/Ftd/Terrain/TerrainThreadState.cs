/*
 * Three thread states valued 0 to 2; NotStarted is default.
 */
namespace SeltaVel.Ftd.Terrain
{
	public enum TerrainThreadState
	{
		NotStarted,
		Generation,
		Done
	}
}
