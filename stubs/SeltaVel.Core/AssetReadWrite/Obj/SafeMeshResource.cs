// Replacement for the framework's safe mesh around a mesh loaded from the resources, written from its callers.
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
	public class SafeMeshResource : ISafeMesh
	{
		readonly Mesh _mesh;

		public SafeMeshResource(Mesh mesh)
		{
			_mesh = mesh;
		}

		public bool HasMesh => _mesh != null && _mesh.vertexCount > 0;

		public int VertCount => _mesh == null ? 0 : _mesh.vertexCount;

		public Vector3[] vertices => _mesh == null ? new Vector3[0] : _mesh.vertices;

		public Mesh GetMesh()
		{
			return _mesh;
		}
	}
}
