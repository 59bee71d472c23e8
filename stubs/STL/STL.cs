// Replacement for the STL mesh export library's STL class, written from its callers.
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class STL
{
	/// <summary>
	/// Writes the meshes' triangles, in world space, to an ASCII STL file.
	/// </summary>
	public static bool ExportText(MeshFilter[] meshFilters, string path)
	{
		StringBuilder text = new StringBuilder();
		string name = Path.GetFileNameWithoutExtension(path);
		text.Append("solid ").Append(name).Append('\n');
		foreach (MeshFilter meshFilter in meshFilters)
		{
			if (meshFilter == null || meshFilter.sharedMesh == null)
			{
				continue;
			}
			Transform transform = meshFilter.transform;
			Vector3[] vertices = meshFilter.sharedMesh.vertices;
			int[] triangles = meshFilter.sharedMesh.triangles;
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(vertices[triangles[i]]);
				Vector3 b = transform.TransformPoint(vertices[triangles[i + 1]]);
				Vector3 c = transform.TransformPoint(vertices[triangles[i + 2]]);
				Vector3 normal = Vector3.Cross(b - a, c - a).normalized;
				text.Append("facet normal ").Append(Format(normal)).Append('\n');
				text.Append("outer loop\n");
				text.Append("\tvertex ").Append(Format(a)).Append('\n');
				text.Append("\tvertex ").Append(Format(b)).Append('\n');
				text.Append("\tvertex ").Append(Format(c)).Append('\n');
				text.Append("endloop\n");
				text.Append("endfacet\n");
			}
		}
		text.Append("endsolid ").Append(name).Append('\n');
		File.WriteAllText(path, text.ToString());
		return true;
	}

	private static string Format(Vector3 v)
	{
		return v.x.ToString(CultureInfo.InvariantCulture) + " " + v.y.ToString(CultureInfo.InvariantCulture) + " " + v.z.ToString(CultureInfo.InvariantCulture);
	}
}
