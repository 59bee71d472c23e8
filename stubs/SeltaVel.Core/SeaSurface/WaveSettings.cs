// Replacement for the framework's WaveSettings (the shape of the sea's waves), written from its callers.
namespace SeltaVel.Core.SeaSurface
{
	public class WaveSettings
	{
		/// <summary>Height of a wave crest above sea level, in metres.</summary>
		public float amplitude;

		/// <summary>Waves per 100 metres.</summary>
		public float frequency;

		/// <summary>How sharp the crests are (0 smooth).</summary>
		public float chop;

		/// <summary>How fast the waves travel, in metres per second.</summary>
		public float speed;

		/// <summary>The way the waves travel, in degrees from north (the universe's z) towards east (x).</summary>
		public float direction;
	}
}
