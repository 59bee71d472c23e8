// Stand-in for the engine's MeshCollider, written from its callers.
using System;

namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
	}
}
