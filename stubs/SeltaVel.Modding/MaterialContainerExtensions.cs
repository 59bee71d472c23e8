// Replacement for the framework's material-container helper, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Modding
{
	public static class MaterialContainerExtensions
	{
		/// <summary>
		/// Gives the renderer the material the id names and enables it; hides the renderer when no
		/// such material (or no material in it) is loaded.
		/// </summary>
		public static void SetMaterialOrDisable(this DefinitionContainer<MaterialDefinition> materials, ComponentId id, Renderer renderer)
		{
			bool found;
			MaterialDefinition definition = id == null ? null : materials.Find(id, out found);
			if (definition != null && definition.Material != null)
			{
				renderer.sharedMaterial = definition.Material;
				renderer.enabled = true;
			}
			else
			{
				renderer.enabled = false;
			}
		}
	}
}
