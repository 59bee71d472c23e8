// Replacement for the framework's MeshLoader (a mesh loaded by its resource path once, handed out as a safe mesh), written from its callers.
using SeltaVel.Core.AssetReadWrite.Obj;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class MeshLoader : Loader<ISafeMesh>
	{
		public string Path { get; }

		public MeshLoader(string path)
			: base(() => new SafeMeshResource(Resources.Load<Mesh>(path)))
		{
			Path = path;
		}
	}
}
