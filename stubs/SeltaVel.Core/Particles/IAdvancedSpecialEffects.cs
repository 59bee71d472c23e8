// Replacement for the framework's IAdvancedSpecialEffects (a flame or exhaust effect driven by its engine each frame), written from its callers.
using SeltaVel.Effects;
using UnityEngine;

namespace SeltaVel.Core.Particles
{
	public interface IAdvancedSpecialEffects
	{
		/// <summary>The behaviour that shows the effect.</summary>
		MonoBehaviour I { get; }

		void Init(object distanceTracker, IEffectConfig config);

		void EmissionUpdate(float deltaTime, bool drizzle, float strength, bool customColor, Color color, float maxDistance = 1000f);

		void Stop();

		void OnShift();
	}
}
