using UnityEngine;

namespace SeltaVel.Environments
{
	/// <summary>
	/// The fog settings for a camera below the water: colour, density (in open water and inside
	/// a sealed hull) and how far the camera sees. The scene normally sets them; these are
	/// placeholder values until it does.
	/// </summary>
	public class SkyFog
	{
		public Color _fogColorUnderwater = new Color(0.05f, 0.2f, 0.3f, 1f);

		public float _belowWaterFogDensity = 0.05f;

		public float _belowWaterSealedFogDensity = 0.01f;

		public float BelowWaterFarClip { get; set; } = 300f;
	}
}
