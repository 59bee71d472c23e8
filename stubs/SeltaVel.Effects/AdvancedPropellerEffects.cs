// Replacement for the framework's AdvancedPropellerEffects, written from its callers: it keeps its
// settings and the last emission asked for, and shows nothing.
using UnityEngine;

namespace SeltaVel.Effects
{
	/// <summary>
	/// A propeller's wake and bubbles. Nothing is shown here; the effect keeps its settings and the
	/// last emission update.
	/// </summary>
	public class AdvancedPropellerEffects : MonoBehaviour
	{
		public object CameraDistance { get; private set; }

		public IEffectConfig Config { get; private set; }

		public float WaterLevel { get; private set; }

		public float Strength { get; private set; }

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
	}
}
