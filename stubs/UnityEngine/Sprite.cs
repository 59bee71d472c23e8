// Stand-in for the engine's Sprite, written from its callers: a part of a texture.
using System;

namespace UnityEngine
{
	public class Sprite : Object
	{
		private Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			// Kept as given, while Unity reports a sprite's pivot in pixels.
			s.pivot = pivot;
			s.pixelsPerUnit = pixelsPerUnit;
			return s;
		}

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public Rect textureRect
		{
			get
			{
				return rect;
			}
		}

		public Bounds bounds
		{
			get
			{
				// Always centred on zero, whatever the pivot, unlike Unity.
				return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
			}
		}
	}
}
