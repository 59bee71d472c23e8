// Stand-in for the engine's ParticleSystemRenderer, written from its callers: draws nothing.
using System;

namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode { get; set; }
		public Mesh mesh { get; set; }
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
		public float maxParticleSize { get; set; } = 0.5f;
		public float minParticleSize { get; set; }
		public Material trailMaterial { get; set; }
	}
}
