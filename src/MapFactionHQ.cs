/*
 * Per-fleet headquarters record holding the fleet given at construction, a build list, strength,
 * growth and a fleet-creation strength defaulting to 40.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;

public class MapFactionHQ
{
	public MapFactionHQ(Fleet F)
	{
		associatedFleet = F;
	}

	public bool IsPrimaryHq { get; set; }

	public List<ThingToBuild> ThingsToBuild = new List<ThingToBuild>();

	public float strength;

	public float fleetCreationStrength = 40f;

	public float growth;

	public Fleet associatedFleet = null;
}
