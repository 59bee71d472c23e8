// Stand-in for the engine's SplatPrototype, written from its callers: a terrain texture layer.
using System;

namespace UnityEngine
{
	public class SplatPrototype
	{
		public Texture2D texture { get; set; }
		public Texture2D normalMap { get; set; }
		public Vector2 tileSize { get; set; } = new Vector2(15f, 15f);
		public Vector2 tileOffset { get; set; }
		public Color specular { get; set; }
		public float metallic { get; set; }
		public float smoothness { get; set; }
	}
}
