/*
 * Top-level map editor tabs. Settings is zero, so it is the default value.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public enum MapGuiTab
	{
		Settings,
		WorldAreas,
		HeightControl,
		FactionSetup,
		PhasesAndWeather,
		Instance,
		Garrison,
		Unlocks
	}
}
