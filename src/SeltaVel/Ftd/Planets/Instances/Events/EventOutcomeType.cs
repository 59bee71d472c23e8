/*
 * Three outcome types valued 0 to 2; None is the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Events
{
	public enum EventOutcomeType
	{
		None,
		FleetSpawn,
		DiplomacyChange
	}
}
