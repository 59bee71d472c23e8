using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Environments.Oceans.Transparency;

namespace SeltaVel.Environments
{
	/// <summary>
	/// What the environment needs to know about the camera each frame: its image effects and
	/// particles, its altitude, whether it is inside a sealed space, the water transparency around
	/// it, the splash sound and the player's environment preferences.
	/// </summary>
	public interface IEnvInputs
	{
		CamImageEffects CamEffects { get; }

		float CamAltitude { get; }

		ICamParticles CamParticles { get; }

		bool IsCamInSealedSpace { get; }

		ITransparentRegion TransparentRegion { get; }

		IAudioClip SplashNoise { get; }

		IPreferences Preferences { get; }

		float MeanHeightOfWaterUnderReflectionObjects { get; set; }

		void Update();
	}
}
