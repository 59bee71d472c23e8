// Replacement for the framework's IEnvironmentWeather, written from its callers.

namespace SeltaVel.Environments.Specifications
{
	/// <summary>
	/// A spell of weather, and how long it has left.
	/// </summary>
	public interface IEnvironmentWeather
	{
		float Duration { get; set; }
	}
}
