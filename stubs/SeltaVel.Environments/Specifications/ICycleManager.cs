// Replacement for the framework's ICycleManager, written from its callers.
using UnityEngine;

namespace SeltaVel.Environments.Specifications
{
	/// <summary>
	/// How the light, sky and water change with the time of day, and how fast that time runs.
	/// </summary>
	public interface ICycleManager
	{
		float GetSpeedOfTime(float t);

		float GetAmbientLightIntensity(float t);

		Color GetSunShaftColor(float t);

		Color GetHorizonColor(float t);

		Color GetWaterColor(float t);
	}
}
