// Stand-in for the engine's RaycastHit, written from its callers: what a cast hit (the stand-in's casts hit nothing).
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		public int triangleIndex { get; set; }
		public Vector2 textureCoord { get; set; }
		private Collider m_Collider;
		public Collider collider { get { return m_Collider; } set { m_Collider = value; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}
}
