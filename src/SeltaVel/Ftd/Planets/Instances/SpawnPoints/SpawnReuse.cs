/*
 * Three reuse modes valued 0 to 2; InitialSpawn is default.
 */
namespace SeltaVel.Ftd.Planets.Instances.SpawnPoints
{
	public enum SpawnReuse
	{
		InitialSpawn,
		Always,
		OnlyAfterDeath
	}
}
