/*
 * Tabs inside the instance editor. Selection is zero, so it is the default value.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public enum MapInstanceGuiTab
	{
		Selection,
		FactionTerritory,
		Resource,
		Fleets,
		Relationships,
		FactionSetup,
		Markers,
		VictoryConditions,
		Events
	}
}
