// Replacement for the framework's MeshCombiner (combines placed meshes into one safe mesh), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.AssetReadWrite.Obj;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
	public static class MeshCombiner
	{
		/// <summary>Replaces the target's mesh with the instances' meshes, each moved by its matrix and painted its colour.</summary>
		public static void Combine(SafeMeshAbstract target, IEnumerable<CombinerInstance> instances)
		{
			Mesh mesh = target.GetMesh();
			if (mesh == null)
			{
				return;
			}
			List<Vector3> vertices = new List<Vector3>();
			List<Vector3> normals = new List<Vector3>();
			List<Color> colors = new List<Color>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> triangles = new List<int>();
			foreach (CombinerInstance instance in instances)
			{
				if (instance.Mesh == null)
				{
					continue;
				}
				Append(instance.Mesh, instance.Transform, instance.Color, vertices, normals, colors, uvs, triangles);
			}
			mesh.Clear();
			mesh.SetVertices(vertices);
			mesh.SetNormals(normals);
			mesh.SetColors(colors);
			mesh.SetUVs(0, uvs);
			mesh.SetTriangles(triangles, 0);
			mesh.RecalculateBounds();
		}

		/// <summary>Adds the mesh's vertices, moved by the matrix, and its triangles to the lists.</summary>
		public static void Append(Mesh source, Matrix4x4 matrix, Color? color, List<Vector3> vertices, List<Vector3> normals, List<Color> colors, List<Vector2> uvs, List<int> triangles)
		{
			int start = vertices.Count;
			Vector3[] sourceVertices = source.vertices;
			Vector3[] sourceNormals = source.normals;
			Color[] sourceColors = source.colors;
			Vector2[] sourceUvs = source.uv;
			for (int i = 0; i < sourceVertices.Length; i++)
			{
				vertices.Add(matrix.MultiplyPoint3x4(sourceVertices[i]));
				normals.Add(i < sourceNormals.Length ? matrix.MultiplyVector(sourceNormals[i]).normalized : Vector3.up);
				colors.Add(color ?? (i < sourceColors.Length ? sourceColors[i] : Color.white));
				uvs.Add(i < sourceUvs.Length ? sourceUvs[i] : Vector2.zero);
			}
			foreach (int index in source.triangles)
			{
				triangles.Add(start + index);
			}
		}
	}
}
