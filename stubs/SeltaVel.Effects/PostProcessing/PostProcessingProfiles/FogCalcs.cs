// Replacement for the framework's FogCalcs (conversions between fog settings), written from its callers.
using System;

namespace SeltaVel.Effects.PostProcessing.PostProcessingProfiles
{
	public static class FogCalcs
	{
		/// <summary>
		/// What is still seen through the fog at the far distance of linear fog (1%): the
		/// exponential squared fog of the density given below lets through this much there.
		/// </summary>
		public const float VisibleFractionAtFarDistance = 0.01f;

		/// <summary>
		/// The density of exponential squared fog, exp(-(density * distance)^2), that hides as much
		/// at the given distance as linear fog ending there.
		/// </summary>
		public static float FogLinearFarDistanceToExponentialSquaredDensity(float farDistance)
		{
			return (float)Math.Sqrt(-Math.Log(VisibleFractionAtFarDistance)) / farDistance;
		}
	}
}
