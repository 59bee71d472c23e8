// Replacement for the framework's PointSeaSurfaceAdjustingData (points kept at the sea surface, above the terrain found by its checker), written from its callers.
namespace SeltaVel.Pathfinding.Grids
{
	public class PointSeaSurfaceAdjustingData
	{
		/// <summary>The checker the points use; the game gives it the finder of the terrain's altitude at start.</summary>
		public static PointSeaSurfaceAdjustingData Checker { get; } = new PointSeaSurfaceAdjustingData();

		public IAltitudeFinder AltitudeFinder { get; set; }
	}
}
