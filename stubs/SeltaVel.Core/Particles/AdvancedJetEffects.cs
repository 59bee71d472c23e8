// Replacement for the framework's AdvancedJetEffects (a jet's flame, smoke and light; the stand-in draws nothing and keeps what it is told), written from its callers.
using SeltaVel.Effects;
using UnityEngine;

namespace SeltaVel.Core.Particles
{
	public class AdvancedJetEffects : MonoBehaviour, IAdvancedSpecialEffects
	{
		public MonoBehaviour I => this;

		/// <summary>What decides the effect's level of detail (the construct's camera distance), when there is one.</summary>
		public object DistanceTracker { get; private set; }

		public IEffectConfig Config { get; private set; }

		public bool Emitting { get; private set; }

		public bool Drizzle { get; private set; }

		public float Strength { get; private set; }

		public bool CustomColor { get; private set; }

		public Color Color { get; private set; }

		public bool LightEnabled { get; private set; } = true;

		public void Init(object distanceTracker, IEffectConfig config)
		{
			DistanceTracker = distanceTracker;
			Config = config;
		}

		public void EmissionUpdate(float deltaTime, bool drizzle, float strength, bool customColor, Color color, float maxDistance = 1000f)
		{
			Emitting = true;
			Drizzle = drizzle;
			Strength = strength;
			CustomColor = customColor;
			Color = color;
		}

		public void EnableLight(bool enabled)
		{
			LightEnabled = enabled;
		}

		public void Restart()
		{
			Emitting = true;
		}

		public void Stop()
		{
			Emitting = false;
			Strength = 0f;
		}

		/// <summary>The origin moved: particles already out stay where they were in the world (nothing to move in the stand-in).</summary>
		public void OnShift()
		{
		}
	}
}
