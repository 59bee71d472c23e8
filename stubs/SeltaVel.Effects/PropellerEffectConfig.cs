// Replacement for the framework's PropellerEffectConfig, written from its callers.
namespace SeltaVel.Effects
{
	/// <summary>
	/// The settings of a propeller's wake and bubbles effect.
	/// </summary>
	public class PropellerEffectConfig : IEffectConfig
	{
		public PropellerEffectConfig(float effectSize, float widthFactor, float shift, float bubblesSizeFactor, float bubblesDuration, float bubblesDensityFactor, float framesOfWakeAnimation, float fractionWake)
		{
			EffectSize = effectSize;
			WidthFactor = widthFactor;
			Shift = shift;
			BubblesSizeFactor = bubblesSizeFactor;
			BubblesDuration = bubblesDuration;
			BubblesDensityFactor = bubblesDensityFactor;
			FramesOfWakeAnimation = framesOfWakeAnimation;
			FractionWake = fractionWake;
		}

		public float EffectSize { get; private set; }

		public float WidthFactor { get; private set; }

		public float Shift { get; private set; }

		public float BubblesSizeFactor { get; private set; }

		public float BubblesDuration { get; private set; }

		public float BubblesDensityFactor { get; private set; }

		public float FramesOfWakeAnimation { get; private set; }

		public float FractionWake { get; private set; }
	}
}
