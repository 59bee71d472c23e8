// Stand-in for the engine's SkinnedMeshRenderer, written from its callers: draws nothing.
using System;

namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; }
		public Transform rootBone { get; set; }
		public bool updateWhenOffscreen { get; set; }

		public void BakeMesh(Mesh mesh)
		{
			// Copies the shared mesh's vertices and triangles unchanged, with no bones or blend
			// shapes applied, unlike Unity.
			if (sharedMesh != null)
			{
				mesh.vertices = sharedMesh.vertices;
				mesh.triangles = sharedMesh.triangles;
			}
		}

		public float GetBlendShapeWeight(int index)
		{
			float v;
			return m_Weights.TryGetValue(index, out v) ? v : 0f;
		}

		public void SetBlendShapeWeight(int index, float value)
		{
			m_Weights[index] = value;
		}

		private readonly System.Collections.Generic.Dictionary<int, float> m_Weights = new System.Collections.Generic.Dictionary<int, float>();
	}
}
