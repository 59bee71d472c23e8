// Stand-in for the engine's LODGroup, written from its callers: keeps its levels; picks none.
using System;

namespace UnityEngine
{
	public class LODGroup : Component
	{
		private LOD[] m_Lods = new LOD[0];
		public bool enabled { get; set; } = true;
		public float size { get; set; } = 1f;
		public Vector3 localReferencePoint { get; set; }
		public bool animateCrossFading { get; set; }
		public int lodCount { get { return m_Lods.Length; } }
		public LOD[] GetLODs() { return (LOD[])m_Lods.Clone(); }
		public void SetLODs(LOD[] lods) { m_Lods = (LOD[])lods.Clone(); }
		public void RecalculateBounds() { }
		public void ForceLOD(int index) { }
	}
}
