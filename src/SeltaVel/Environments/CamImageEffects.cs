using UnityEngine;

namespace SeltaVel.Environments
{
	/// <summary>
	/// The image effects on the game camera: the fade to grey (colour fading, 0 none to 1 full),
	/// the noise overlay, and whether the splash sound plays as the camera crosses the water.
	/// It keeps the values it is given; the renderer reads them.
	/// </summary>
	public class CamImageEffects : MonoBehaviour
	{
		public float ColorFading { get; private set; }

		public float Noise { get; private set; }

		public bool IsPlaySplashSound { get; set; } = true;

		public void SetColorFading(float fading)
		{
			ColorFading = fading;
		}

		public void SetNoise(float noise)
		{
			Noise = noise;
		}
	}
}
