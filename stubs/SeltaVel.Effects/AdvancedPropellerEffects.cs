// Replacement for the framework's AdvancedPropellerEffects, written from its callers: it keeps its
// settings and the last emission asked for, and shows nothing.
using SeltaVel.Core.Particles;
using UnityEngine;

namespace SeltaVel.Effects
{
	/// <summary>
	/// A propeller's wake and bubbles. Nothing is shown here; the effect keeps its settings and the
	/// last emission update.
	/// </summary>
	public class AdvancedPropellerEffects : MonoBehaviour, IAdvancedSpecialEffects
	{
		public MonoBehaviour I => this;

		public object CameraDistance { get; private set; }

		public IEffectConfig Config { get; private set; }

		public float WaterLevel { get; private set; }

		public float Strength { get; private set; }

		public bool Emitting { get; private set; }

		public void Init(object cameraDistance, IEffectConfig config)
		{
			CameraDistance = cameraDistance;
			Config = config;
		}

		public void TheEmissionUpdateToCall(float deltaTime, float waterLevel, float strength)
		{
			WaterLevel = waterLevel;
			Strength = strength;
		}

		public void EmissionUpdate(float deltaTime, bool drizzle, float strength, bool customColor, Color color, float maxDistance = 1000f)
		{
			Strength = strength;
			Emitting = strength > 0f;
		}

		public void Stop()
		{
			Strength = 0f;
			Emitting = false;
		}

		public void OnShift()
		{
		}
	}
}
