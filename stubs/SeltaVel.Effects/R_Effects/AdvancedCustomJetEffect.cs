// Replacement for the framework's AdvancedCustomJetEffect, written from its callers.
using SeltaVel.Core.Particles;
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

namespace SeltaVel.Effects.R_Effects
{
	/// <summary>
	/// The effect prefab of a custom jet: flame, light and smoke. Each call makes a new copy of it.
	/// </summary>
	public static class AdvancedCustomJetEffect
	{
		private static readonly ComponentLoader<AdvancedJetEffects> _loader = new ComponentLoader<AdvancedJetEffects>("R_Effects/AdvancedCustomJetEffect");

		public static AdvancedJetEffects InstantiateACopy(Vector3 position, Quaternion rotation, Vector3 localOffset, Quaternion localRotation)
		{
			return _loader.InstantiateACopy(position, rotation, localOffset, localRotation);
		}
	}
}
