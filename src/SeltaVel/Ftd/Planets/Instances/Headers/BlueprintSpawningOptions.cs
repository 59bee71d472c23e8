/*
 * Spawning options 0 to 5; NoSpawn and None alias Off, all 0.
 */
namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	public enum BlueprintSpawningOptions
	{
		Off,
		PrecachedOnlyDamaged,
		PrecachedOnlyAlive,
		FullDamaged,
		FullAlive,
		NoNewVehicles,
		NoSpawn = Off,
		None = Off
	}
}
