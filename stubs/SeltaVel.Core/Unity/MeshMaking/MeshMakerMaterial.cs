// Replacement for the framework's MeshMakerMaterial (how a mesh maker finds the material of a material id), written from its callers.
using System;
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
	public static class MeshMakerMaterial
	{
		/// <summary>Set by the game at start: the material of a material id, or null when there is none.</summary>
		public static Func<ComponentId, Material> FnGetMaterial { get; set; }

		public static Material Get(ComponentId materialId)
		{
			return FnGetMaterial == null || materialId == null ? null : FnGetMaterial(materialId);
		}
	}
}
