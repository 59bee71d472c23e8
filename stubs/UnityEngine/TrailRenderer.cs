// Stand-in for the engine's TrailRenderer, written from its callers: draws nothing.
using System;

namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool autodestruct { get; set; }
		public bool emitting { get; set; } = true;
		public float minVertexDistance { get; set; } = 0.1f;
		/// <summary>
		/// Always 0 here and Clear does nothing, whereas in Unity positionCount counts the trail's
		/// points and Clear removes them.
		/// </summary>
		public int positionCount { get { return 0; } }
		public void Clear() { }
	}
}
