using System.Collections.Generic;
using SeltaVel.Core.Returns;

namespace SeltaVel.Environments
{
	/// <summary>
	/// The environment settings in force, worked out each frame from the player's preferences and
	/// the kind of game being played.
	/// </summary>
	public interface IPreferences
	{
		int SeagullCount { get; }

		List<IPositionReturn> SeagullAimpoints { get; }

		bool DisableWaterRemovalEffect { get; }

		float WaveFactor { get; }

		bool TimeFixed { get; }

		float TheFixedTime { get; }

		bool WeatherFixed { get; }

		float TheFixedWeather { get; }

		float RequiredAboveWaterFarClipPlane { get; }

		float RequiredAboveWaterNearClipPlane { get; }

		float ClarityFactor { get; set; }

		float SunFactor { get; }

		float LightFactor { get; }

		void Update();
	}
}
