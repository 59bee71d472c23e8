// Replacement for the framework's TexLoader (a texture loaded by its resource path once), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class TexLoader : LoaderSimple<Texture2D>
	{
		public TexLoader(string path)
			: base(path)
		{
		}
	}
}
