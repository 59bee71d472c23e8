/*
 * Two design save methods; Es2 is 0, the default.
 */
namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces
{
	public enum DesignSaveMethod
	{
		Es2,
		InvididualJson
	}
}
