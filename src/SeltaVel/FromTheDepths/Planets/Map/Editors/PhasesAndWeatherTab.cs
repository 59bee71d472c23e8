/*
 * Picks one of the two views of this tab. Phases is zero, so it is the default.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public enum PhasesAndWeatherTab
	{
		Phases,
		Weather
	}
}
