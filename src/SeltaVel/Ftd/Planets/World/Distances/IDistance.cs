/*
 * Returns a distance of a given type between two integer points.
 */
namespace SeltaVel.Ftd.Planets.World.Distances
{
	public interface IDistance
	{
		double GetDistance(DistanceType type, int x1, int y1, int x2, int y2);
		bool IsValid { get; }
	}
}
