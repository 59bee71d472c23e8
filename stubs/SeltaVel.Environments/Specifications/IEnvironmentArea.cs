// Replacement for the framework's IEnvironmentArea, written from its callers.
using SeltaVel.Core.SeaSurface;

namespace SeltaVel.Environments.Specifications
{
	/// <summary>
	/// An area of the map with its own weather, waves and wind.
	/// </summary>
	public interface IEnvironmentArea
	{
		IEnvironmentWeather GetWeather();

		WaveSettings GetWaveSettings();

		IWind GetWind(bool visible);
	}
}
