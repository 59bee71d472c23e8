/*
 * Four lifecycle states, valued 0 to 3; DoesntExist is default.
 */
namespace SeltaVel.Ftd.Planets.Instances.VictoryConditions
{
	public enum ForceLifecycleState
	{
		DoesntExist,
		NotSpawned,
		Alive,
		Dead
	}
}
