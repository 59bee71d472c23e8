// Replacement for the framework's Attenuation (exponential decay helpers), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public static class Attenuation
	{
		/// <summary>The k for which exp(-k * x) = y.</summary>
		public static float PositiveExponentialDecayCoefficientAssociatedWithYAtX(float y, float x)
		{
			return -Mathf.Log(y) / x;
		}

		/// <summary>The value after deltaTime of exponential decay at the given rate per second.</summary>
		public static float AttenuateBasedOnTime(float value, float attenuationPerSecond, float deltaTime)
		{
			return value * Mathf.Exp(-attenuationPerSecond * deltaTime);
		}

		/// <summary>The vector after deltaTime of exponential decay at the given rate per second.</summary>
		public static Vector3 AttenuateBasedOnTime(this Vector3 value, float attenuationPerSecond, float deltaTime)
		{
			return value * Mathf.Exp(-attenuationPerSecond * deltaTime);
		}
	}
}
