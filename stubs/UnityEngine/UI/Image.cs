// Stand-in for the engine's UI Image, written from its callers: holds its sprite and fill, draws nothing.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get; set; } = 1f;
		public bool fillCenter { get; set; } = true;
		public bool fillClockwise { get; set; } = true;
		public bool preserveAspect { get; set; }
		public Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
		public void SetNativeSize() { }
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
	}
}
