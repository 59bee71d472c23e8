/*
 * Four design file sources, valued 0 to 3; BuiltIn is default.
 */
namespace SeltaVel.Ftd.Planets.Factions.Designs
{
	public enum FactionDesignFileSource
	{
		BuiltIn,
		PlayerFolder,
		SteamWorkshop,
		TransferedWithPlanet
	}
}
