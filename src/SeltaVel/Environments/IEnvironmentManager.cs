using SeltaVel.Core.SeaSurface;
using SeltaVel.Environments.Specifications;

namespace SeltaVel.Environments
{
	/// <summary>
	/// The environment as the rest of the game sees it: the time of day, the weather and the
	/// waves it brings, and the camera inputs gathered each frame.
	/// </summary>
	public interface IEnvironmentManager
	{
		/// <summary>Hours, from 0 up to 24.</summary>
		float TimeOfDay { get; set; }

		IEnvironmentWeather CurrentWeather { get; }

		IEnvInputs Inputs { get; }

		EnvironmentSky Sky { get; }

		WaveSettings GetCurrentWaveSettings();

		void ApplyNewWeather(IEnvironmentWeather weather, float transitionTime = 0f);

		/// <summary>A client is told by the server to change to the weather of this name.</summary>
		void Client_ChangeWeather(string id);
	}
}
