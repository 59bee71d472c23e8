/*
 * Order targets. SingleFleet, not Nothing, is zero, so it is the default value.
 */
namespace SeltaVel.FromTheDepths.Planets.Map
{
	public enum OrderRoute
	{
		SingleFleet,
		MultipleFleet,
		SingleForce,
		MultipleForce,
		Nothing
	}
}
