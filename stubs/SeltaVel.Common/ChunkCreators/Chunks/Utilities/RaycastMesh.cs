// Replacement for the framework's RaycastMesh, written from its callers.
using SeltaVel.Core.AssetReadWrite.Obj;
using UnityEngine;

namespace SeltaVel.Common.ChunkCreators.Chunks.Utilities
{
	/// <summary>
	/// Casts a ray right through a block's mesh: where it goes in, where it comes out, and the
	/// surface normals there.
	/// </summary>
	public static class RaycastMesh
	{
		/// <summary>
		/// The ray (origin and direction in the construct) is taken into the mesh's frame with
		/// toMeshFrame and tested against every triangle. When it crosses the mesh, range is the
		/// distance along the ray to the first crossing, depth the distance from there to the last,
		/// and normal and normalOut the faces' normals at those points, back in the construct's
		/// frame (through fromMeshFrame).
		/// </summary>
		public static bool FullPenetrationSolution(Vector3 origin, Vector3 direction, ISafeMesh mesh, Matrix4x4 toMeshFrame, Matrix4x4 fromMeshFrame, out float depth, out float range, out Vector3 normal, out Vector3 normalOut)
		{
			depth = 0f;
			range = 0f;
			normal = Vector3.zero;
			normalOut = Vector3.zero;
			if (mesh == null || !mesh.HasMesh)
			{
				return false;
			}
			Mesh unityMesh = mesh.GetMesh();
			if (unityMesh == null)
			{
				return false;
			}
			Vector3 length = direction.normalized;
			Vector3 localOrigin = toMeshFrame.MultiplyPoint3x4(origin);
			Vector3 localDirection = toMeshFrame.MultiplyVector(length);
			Vector3[] vertices = unityMesh.vertices;
			int[] triangles = unityMesh.triangles;
			float nearest = float.PositiveInfinity;
			float farthest = float.NegativeInfinity;
			Vector3 nearestNormal = Vector3.zero;
			Vector3 farthestNormal = Vector3.zero;
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]];
				Vector3 b = vertices[triangles[i + 1]];
				Vector3 c = vertices[triangles[i + 2]];
				float t;
				if (!Intersect(localOrigin, localDirection, a, b, c, out t))
				{
					continue;
				}
				Vector3 faceNormal = Vector3.Cross(b - a, c - a).normalized;
				if (t < nearest)
				{
					nearest = t;
					nearestNormal = faceNormal;
				}
				if (t > farthest)
				{
					farthest = t;
					farthestNormal = faceNormal;
				}
			}
			if (float.IsPositiveInfinity(nearest))
			{
				return false;
			}
			range = nearest;
			depth = farthest - nearest;
			normal = fromMeshFrame.MultiplyVector(nearestNormal).normalized;
			normalOut = fromMeshFrame.MultiplyVector(farthestNormal).normalized;
			return true;
		}

		/// <summary>
		/// Where the line origin + t * direction crosses triangle abc (both sides count).
		/// </summary>
		private static bool Intersect(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, Vector3 c, out float t)
		{
			t = 0f;
			Vector3 edge1 = b - a;
			Vector3 edge2 = c - a;
			Vector3 p = Vector3.Cross(direction, edge2);
			float determinant = Vector3.Dot(edge1, p);
			if (Mathf.Abs(determinant) < 1E-07f)
			{
				return false;
			}
			float inverse = 1f / determinant;
			Vector3 s = origin - a;
			float u = Vector3.Dot(s, p) * inverse;
			if (u < 0f || u > 1f)
			{
				return false;
			}
			Vector3 q = Vector3.Cross(s, edge1);
			float v = Vector3.Dot(direction, q) * inverse;
			if (v < 0f || u + v > 1f)
			{
				return false;
			}
			t = Vector3.Dot(edge2, q) * inverse;
			return true;
		}
	}
}
