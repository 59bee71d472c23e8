// Stand-in for the engine's Mesh, written from its callers: keeps its vertex data and works out normals, bounds
// and combined meshes for real; nothing is uploaded or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector4[] m_Tangents = new Vector4[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Vector2[] m_Uv2 = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh()
		{
		}

		public bool isReadable
		{
			get { return true; }
		}

		public Bounds bounds { get; set; }

		public int vertexCount
		{
			get { return m_Vertices.Length; }
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector4[] tangents
		{
			get { return (Vector4[])m_Tangents.Clone(); }
			set { m_Tangents = value != null ? (Vector4[])value.Clone() : new Vector4[0]; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Vector2[] uv2
		{
			get { return (Vector2[])m_Uv2.Clone(); }
			set { m_Uv2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}

		public Color[] colors
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; }
		}

		public Color32[] colors32
		{
			get
			{
				Color32[] result = new Color32[m_Colors.Length];
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = m_Colors[i];
				}
				return result;
			}
			set
			{
				m_Colors = new Color[value != null ? value.Length : 0];
				for (int i = 0; i < m_Colors.Length; i++)
				{
					m_Colors[i] = value[i];
				}
			}
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in m_SubMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			// This stub stores any indices as given. Unity rejects an index array that refers to
			// vertices beyond vertexCount, reports an error and leaves the mesh unchanged.
			set
			{
				m_SubMeshes = new List<int[]> { value != null ? (int[])value.Clone() : new int[0] };
				RecalculateBounds();
			}
		}

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count < value)
				{
					m_SubMeshes.Add(new int[0]);
				}
				while (m_SubMeshes.Count > value && m_SubMeshes.Count > 1)
				{
					m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
				}
			}
		}

		public int[] GetTriangles(int submesh)
		{
			return (int[])m_SubMeshes[submesh].Clone();
		}

		public void GetTriangles(List<int> triangles, int submesh)
		{
			triangles.Clear();
			triangles.AddRange(m_SubMeshes[submesh]);
		}

		public int[] GetIndices(int submesh)
		{
			return GetTriangles(submesh);
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			subMeshCount = Math.Max(subMeshCount, submesh + 1);
			m_SubMeshes[submesh] = (int[])triangles.Clone();
		}

		public void SetTriangles(List<int> triangles, int submesh)
		{
			SetTriangles(triangles.ToArray(), submesh);
		}

		public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
		{
			SetTriangles(triangles, submesh);
			if (calculateBounds)
			{
				RecalculateBounds();
			}
		}

		public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds)
		{
			SetTriangles(triangles.ToArray(), submesh, calculateBounds);
		}

		/// <summary>
		/// The topology argument is dropped, so the indices are kept as if they were triangles.
		/// Unity records the topology for each submesh.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			SetTriangles(indices, submesh);
		}

		public void SetVertices(List<Vector3> inVertices)
		{
			vertices = inVertices.ToArray();
		}

		public void GetVertices(List<Vector3> result)
		{
			result.Clear();
			result.AddRange(m_Vertices);
		}

		public void SetNormals(List<Vector3> inNormals)
		{
			normals = inNormals.ToArray();
		}

		public void GetNormals(List<Vector3> result)
		{
			result.Clear();
			result.AddRange(m_Normals);
		}

		public void SetTangents(List<Vector4> inTangents)
		{
			tangents = inTangents.ToArray();
		}

		public void SetColors(List<Color> inColors)
		{
			colors = inColors.ToArray();
		}

		public void SetColors(List<Color32> inColors)
		{
			colors32 = inColors.ToArray();
		}

		public void SetUVs(int channel, List<Vector2> uvs)
		{
			if (channel == 0)
			{
				uv = uvs.ToArray();
			}
			else if (channel == 1)
			{
				uv2 = uvs.ToArray();
			}
		}

		public void GetUVs(int channel, List<Vector2> uvs)
		{
			uvs.Clear();
			uvs.AddRange(channel == 0 ? m_Uv : channel == 1 ? m_Uv2 : new Vector2[0]);
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Tangents = new Vector4[0];
			m_Uv = new Vector2[0];
			m_Uv2 = new Vector2[0];
			m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] };
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 min = m_Vertices[0];
			Vector3 max = m_Vertices[0];
			foreach (Vector3 v in m_Vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			Bounds b = new Bounds();
			b.SetMinMax(min, max);
			bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] result = new Vector3[m_Vertices.Length];
			foreach (int[] sub in m_SubMeshes)
			{
				for (int i = 0; i + 2 < sub.Length; i += 3)
				{
					int a = sub[i];
					int b = sub[i + 1];
					int c = sub[i + 2];
					if (a >= result.Length || b >= result.Length || c >= result.Length)
					{
						continue;
					}
					Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
					result[a] += n;
					result[b] += n;
					result[c] += n;
				}
			}
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = result[i].normalized;
			}
			m_Normals = result;
		}

		/// <summary>
		/// This stub builds each tangent from the normal alone, crossed with up, or with right when
		/// the normal is near vertical, and its w is fixed at 1. Unity derives tangents from the
		/// UVs as well.
		/// </summary>
		public void RecalculateTangents()
		{
			m_Tangents = new Vector4[m_Vertices.Length];
			for (int i = 0; i < m_Tangents.Length; i++)
			{
				Vector3 n = i < m_Normals.Length ? m_Normals[i] : Vector3.up;
				Vector3 t = Vector3.Cross(n, Math.Abs(n.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
				m_Tangents[i] = new Vector4(t.x, t.y, t.z, 1f);
			}
		}

		public void MarkDynamic()
		{
		}

		/// <summary>
		/// This stub does nothing, so isReadable stays true. In Unity, passing true frees the
		/// CPU-side data and makes the mesh unreadable afterwards.
		/// </summary>
		public void UploadMeshData(bool markNoLongerReadable)
		{
		}

		public void Optimize()
		{
		}

		public void CombineMeshes(CombineInstance[] combine)
		{
			CombineMeshes(combine, true, true);
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			CombineMeshes(combine, mergeSubMeshes, true);
		}

		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Color> cols = new List<Color>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null)
				{
					continue;
				}
				int offset = verts.Count;
				Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
				foreach (Vector3 v in ci.mesh.m_Vertices)
				{
					verts.Add(m.MultiplyPoint3x4(v));
				}
				for (int i = 0; i < ci.mesh.m_Vertices.Length; i++)
				{
					norms.Add(i < ci.mesh.m_Normals.Length ? m.MultiplyVector(ci.mesh.m_Normals[i]).normalized : Vector3.zero);
					uvs.Add(i < ci.mesh.m_Uv.Length ? ci.mesh.m_Uv[i] : Vector2.zero);
					cols.Add(i < ci.mesh.m_Colors.Length ? ci.mesh.m_Colors[i] : Color.white);
				}
				int[] tris = ci.mesh.GetTriangles(Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1));
				int[] shifted = new int[tris.Length];
				for (int i = 0; i < tris.Length; i++)
				{
					shifted[i] = tris[i] + offset;
				}
				if (mergeSubMeshes)
				{
					merged.AddRange(shifted);
				}
				else
				{
					subs.Add(shifted);
				}
			}
			// The sources' tangents and uv2 are not carried over, and Clear leaves them empty.
			// Unity combines those channels too.
			Clear();
			m_Vertices = verts.ToArray();
			m_Normals = norms.ToArray();
			m_Uv = uvs.ToArray();
			m_Colors = cols.ToArray();
			m_SubMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
			RecalculateBounds();
		}

		internal override Object EngineCloneObject()
		{
			Mesh copy = new Mesh();
			copy.name = name + "(Clone)";
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			copy.m_Normals = (Vector3[])m_Normals.Clone();
			copy.m_Tangents = (Vector4[])m_Tangents.Clone();
			copy.m_Uv = (Vector2[])m_Uv.Clone();
			copy.m_Uv2 = (Vector2[])m_Uv2.Clone();
			copy.m_Colors = (Color[])m_Colors.Clone();
			copy.m_SubMeshes = new List<int[]>();
			foreach (int[] sub in m_SubMeshes)
			{
				copy.m_SubMeshes.Add((int[])sub.Clone());
			}
			copy.bounds = bounds;
			return copy;
		}
	}
}
