/*
 * Two art sources; Builtin is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Factions.Art
{
	public enum FactionArtSource
	{
		Builtin,
		Web
	}
}
