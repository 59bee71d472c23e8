/*
 * Two campaign spawn options; Off is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Factions.Designs
{
	public enum CampaignSpawnOptions
	{
		Off,
		All
	}
}
