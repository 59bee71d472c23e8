// Replacement for the framework's IEnvironmentWeather, written from its callers.

namespace SeltaVel.Environments.Specifications
{
	/// <summary>
	/// A spell of weather: its name, the music tag it calls for, how long it has left, how long it
	/// is held whatever else happens, and how deep its fog is (the sky's fog density factor).
	/// </summary>
	public interface IEnvironmentWeather
	{
		string Name { get; set; }

		string SongHashTag { get; set; }

		float Duration { get; set; }

		float ForceTime { get; set; }

		float FogDensity { get; set; }
	}
}
