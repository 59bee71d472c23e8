using UnityEngine;

namespace SeltaVel.Common.Planets
{
	/// <summary>
	/// How a moving object meets the water surface: whether it skims off it, how big a splash it
	/// makes, and how strongly the water slows it.
	/// </summary>
	public interface IObjectInteractionWithWater
	{
		float ChanceToSkim { get; set; }

		int SplashSize { get; set; }

		float WaterEffectStrength { get; set; }

		float SkimAngle { get; set; }

		void Reset(float skimChances = 0.5f, int splashSize = 10);

		/// <summary>
		/// Moves the object's velocity on for its meeting with the water; true when it skimmed off
		/// the surface.
		/// </summary>
		bool OtherStuff(Vector3 position, ref Vector3 velocity);
	}
}
