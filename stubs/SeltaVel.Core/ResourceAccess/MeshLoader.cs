// Replacement for the framework's MeshLoader (a mesh loaded by its resource path once), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class MeshLoader : LoaderSimple<Mesh>
	{
		public MeshLoader(string path)
			: base(path)
		{
		}
	}
}
