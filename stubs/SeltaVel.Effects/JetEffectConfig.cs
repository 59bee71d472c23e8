// Replacement for the framework's JetEffectConfig, written from its callers.
namespace SeltaVel.Effects
{
	/// <summary>
	/// The settings of a jet's flame, light and smoke effect.
	/// </summary>
	public class JetEffectConfig : IEffectConfig
	{
		public JetEffectConfig(float effectSize, float lightShift, float flameShift, float flameLengthAdded, float flameLengthMultiplier, float flameRatio, float flameMaxRatio, float smokeDensityFactor, float smokeSizeFactor, float smokeDuration, float smokeShift = 0f)
		{
			EffectSize = effectSize;
			LightShift = lightShift;
			FlameShift = flameShift;
			FlameLengthAdded = flameLengthAdded;
			FlameLengthMultiplier = flameLengthMultiplier;
			FlameRatio = flameRatio;
			FlameMaxRatio = flameMaxRatio;
			SmokeDensityFactor = smokeDensityFactor;
			SmokeSizeFactor = smokeSizeFactor;
			SmokeDuration = smokeDuration;
			SmokeShift = smokeShift;
		}

		public float EffectSize { get; private set; }

		public float LightShift { get; private set; }

		public float FlameShift { get; private set; }

		public float FlameLengthAdded { get; private set; }

		public float FlameLengthMultiplier { get; private set; }

		public float FlameRatio { get; private set; }

		public float FlameMaxRatio { get; private set; }

		public float SmokeDensityFactor { get; private set; }

		public float SmokeSizeFactor { get; private set; }

		public float SmokeDuration { get; private set; }

		public float SmokeShift { get; private set; }
	}
}
