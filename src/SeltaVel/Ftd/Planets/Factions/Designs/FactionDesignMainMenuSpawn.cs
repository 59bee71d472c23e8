/*
 * Two main menu spawn choices; CanSpawn is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Factions.Designs
{
	public enum FactionDesignMainMenuSpawn
	{
		CanSpawn,
		CannotSpawn
	}
}
