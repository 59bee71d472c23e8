// Replacement for the framework's SafeMeshProcedural (a safe mesh whose vertices are set by code), written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
	public class SafeMeshProcedural : SafeMeshAbstract
	{
		public void Apply(List<Vector3> vertices, List<Vector3> normals, List<int> triangles, List<Vector2> uvs)
		{
			Mesh mesh = GetMesh();
			if (mesh == null)
			{
				return;
			}
			mesh.Clear();
			mesh.SetVertices(vertices);
			mesh.SetNormals(normals);
			mesh.SetUVs(0, uvs);
			mesh.SetTriangles(triangles, 0);
			mesh.RecalculateBounds();
		}
	}
}
