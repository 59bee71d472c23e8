/*
 * Two spawn point references; WorldPosition is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.SpawnPoints
{
	public enum SpawnPointReference
	{
		WorldPosition,
		Force
	}
}
