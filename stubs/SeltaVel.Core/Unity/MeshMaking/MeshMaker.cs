// Replacement for the framework's MeshMaker (draws the meshes added to it as one mesh on a transform), written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
	/// <summary>
	/// Meshes are added each pass and drop out once not added again within their time-out; the combined mesh is
	/// rebuilt on the mesh transform's filter when the set of meshes, their placement or their colours changed.
	/// </summary>
	public class MeshMaker : IMeshMaker
	{
		class Entry
		{
			public float LastAdded;
			public Color LastColor;
			public Matrix4x4 LastMatrix;
		}

		readonly Dictionary<MeshInfo, Entry> _entries = new Dictionary<MeshInfo, Entry>();
		readonly List<MeshInfo> _order = new List<MeshInfo>();
		Mesh _mesh;
		bool _dirty;

		/// <summary>With attachToOrigin the mesh transform is made a child of the origin, so it moves with it.</summary>
		public MeshMaker(Transform meshTransform, Transform originTransform, bool attachToOrigin = false)
		{
			MeshTransform = meshTransform;
			OriginTransform = originTransform;
			if (attachToOrigin && meshTransform != null && originTransform != null)
			{
				meshTransform.SetParent(originTransform, true);
			}
		}

		public Transform MeshTransform { get; }

		public Transform OriginTransform { get; }

		public int MeshCount => _order.Count;

		public void Add(MeshInfo info)
		{
			if (info == null)
			{
				return;
			}
			Entry entry;
			if (!_entries.TryGetValue(info, out entry))
			{
				entry = new Entry();
				_entries[info] = entry;
				_order.Add(info);
				_dirty = true;
			}
			entry.LastAdded = GameTimer.Instance.TimeCache;
			SetShown(true);
			Matrix4x4 matrix = PlacementOf(info);
			if (matrix != entry.LastMatrix)
			{
				entry.LastMatrix = matrix;
				_dirty = true;
			}
		}

		/// <summary>Drops the meshes that were not added again within their time-out.</summary>
		public void RemoveOld()
		{
			float now = GameTimer.Instance.TimeCache;
			for (int i = _order.Count - 1; i >= 0; i--)
			{
				MeshInfo info = _order[i];
				if (now - _entries[info].LastAdded > info.TimeOutDelay)
				{
					_entries.Remove(info);
					_order.RemoveAt(i);
					_dirty = true;
				}
			}
		}

		public void CheckForColorChanges()
		{
			foreach (MeshInfo info in _order)
			{
				Entry entry = _entries[info];
				Color color = ColorOf(info);
				if (color != entry.LastColor)
				{
					_dirty = true;
				}
			}
		}

		public void UpdateIfNeeded()
		{
			if (!_dirty)
			{
				return;
			}
			_dirty = false;
			Rebuild();
		}

		/// <summary>Hides the drawn mesh until meshes are added again.</summary>
		public void TemporarilyDisable()
		{
			SetShown(false);
		}

		void SetShown(bool shown)
		{
			if (MeshTransform == null)
			{
				return;
			}
			Renderer renderer = MeshTransform.GetComponent<Renderer>();
			if (renderer != null)
			{
				renderer.enabled = shown;
			}
		}

		public void ClearAllMeshesOut()
		{
			_entries.Clear();
			_order.Clear();
			_dirty = false;
			Rebuild();
		}

		void Rebuild()
		{
			if (MeshTransform == null)
			{
				return;
			}
			MeshFilter filter = MeshTransform.GetComponent<MeshFilter>();
			if (filter == null)
			{
				return;
			}
			if (_mesh == null)
			{
				_mesh = new Mesh();
				filter.sharedMesh = _mesh;
			}
			List<Vector3> vertices = new List<Vector3>();
			List<Vector3> normals = new List<Vector3>();
			List<Color> colors = new List<Color>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> triangles = new List<int>();
			foreach (MeshInfo info in _order)
			{
				Entry entry = _entries[info];
				entry.LastColor = ColorOf(info);
				if (info.Mesh == null || !info.Mesh.HasMesh)
				{
					continue;
				}
				MeshCombiner.Append(info.Mesh.GetMesh(), PlacementOf(info), entry.LastColor, vertices, normals, colors, uvs, triangles);
			}
			_mesh.Clear();
			_mesh.SetVertices(vertices);
			_mesh.SetNormals(normals);
			_mesh.SetColors(colors);
			_mesh.SetUVs(0, uvs);
			_mesh.SetTriangles(triangles, 0);
			_mesh.RecalculateBounds();
		}

		Matrix4x4 PlacementOf(MeshInfo info)
		{
			Vector3 position = info.AdjPosition;
			Quaternion rotation = info.AdjRotation;
			if (info.AdjIsWorld && MeshTransform != null)
			{
				position = MeshTransform.InverseTransformPoint(position);
				rotation = Quaternion.Inverse(MeshTransform.rotation) * rotation;
			}
			return Matrix4x4.TRS(position, rotation, info.AdjScale);
		}

		static Color ColorOf(MeshInfo info)
		{
			return info.Color != null && info.Color.Valid ? info.Color.Color : Color.white;
		}
	}
}
