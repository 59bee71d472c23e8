// Replacement for the framework's MaterialLoader (a material loaded by its resource path once, optionally as its own copy), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class MaterialLoader : Loader<Material>
	{
		public MaterialLoader(string path, bool makeCopy)
			: base(() => Load(path, makeCopy))
		{
		}

		static Material Load(string path, bool makeCopy)
		{
			Material material = Resources.Load<Material>(path);
			return makeCopy && material != null ? new Material(material) : material;
		}
	}
}
