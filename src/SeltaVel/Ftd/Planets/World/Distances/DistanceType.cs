/*
 * Three distance types valued 0 to 2; Waterlocked is default.
 */
namespace SeltaVel.Ftd.Planets.World.Distances
{
	public enum DistanceType
	{
		Waterlocked,
		Landlocked,
		Flying
	}
}
