using UnityEngine;

namespace SeltaVel.Environments
{
	/// <summary>
	/// The sky as it stands now: sun intensity and colour, the fog above water and the fog below.
	/// The environment manager moves it with the time of day.
	/// </summary>
	public class EnvironmentSky
	{
		public SkyValue<float> SunIntensity { get; } = new SkyValue<float>(1f);

		public SkyValue<float> FogDensity { get; } = new SkyValue<float>(0.001f);

		public SkyValue<Color> FogColorAndHorizonAlpha { get; } = new SkyValue<Color>(Color.grey);

		public SkyFog SkyFog { get; } = new SkyFog();

		public Color SunColor { get; set; } = Color.white;

		public Color GetSunColor()
		{
			return SunColor;
		}
	}
}
