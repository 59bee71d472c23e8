// Stand-in for the engine's Light, written from its callers: holds its settings, lights nothing.
using System;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public float shadowBias { get; set; } = 0.05f;
		public float shadowNormalBias { get; set; } = 0.4f;
		public LightRenderMode renderMode { get; set; }
		public int cullingMask { get; set; } = -1;
		public Flare flare { get; set; }
		public float bounceIntensity { get; set; } = 1f;
		public Texture cookie { get; set; }
		public float cookieSize { get; set; } = 10f;
		public UnityEngine.Rendering.LightShadowResolution shadowResolution { get; set; } = UnityEngine.Rendering.LightShadowResolution.FromQualitySettings;
	}
}
