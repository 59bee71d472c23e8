// Replacement for the framework's MeshHelp, written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Constructs.Blocks.Parts
{
	/// <summary>
	/// Small jobs on meshes: a moved copy of a mesh, and a colour for every vertex.
	/// </summary>
	public static class MeshHelp
	{
		/// <summary>
		/// A copy of the mesh whose vertices are scaled, then rotated, then offset; its normals are
		/// rotated. The given mesh is left as it is.
		/// </summary>
		public static Mesh AdjustMesh(Mesh mesh, Vector3 offset, Quaternion rotation, Vector3 scale)
		{
			Mesh copy = new Mesh();
			Vector3[] vertices = mesh.vertices;
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = rotation * Vector3.Scale(vertices[i], scale) + offset;
			}
			Vector3[] normals = mesh.normals;
			for (int i = 0; i < normals.Length; i++)
			{
				normals[i] = rotation * normals[i];
			}
			copy.vertices = vertices;
			copy.normals = normals;
			copy.uv = mesh.uv;
			copy.colors = mesh.colors;
			copy.subMeshCount = mesh.subMeshCount;
			for (int i = 0; i < mesh.subMeshCount; i++)
			{
				copy.SetTriangles(mesh.GetTriangles(i), i);
			}
			copy.RecalculateBounds();
			return copy;
		}

		/// <summary>
		/// Fills the list with vertexCount copies of the colour and gives it back, ready for
		/// Mesh.SetColors.
		/// </summary>
		public static List<Color> SetColorMesh(Color color, int vertexCount, List<Color> colors)
		{
			colors.Clear();
			for (int i = 0; i < vertexCount; i++)
			{
				colors.Add(color);
			}
			return colors;
		}
	}
}
