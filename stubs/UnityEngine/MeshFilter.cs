// Stand-in for the engine's MeshFilter, written from its callers: holds the mesh it is given.
using System;

namespace UnityEngine
{
	public class MeshFilter : Component
	{
		private Mesh m_Mesh;
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = sharedMesh != null ? (Mesh)Instantiate(sharedMesh) : new Mesh();
					sharedMesh = m_Mesh;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				sharedMesh = value;
			}
		}
	}
}
