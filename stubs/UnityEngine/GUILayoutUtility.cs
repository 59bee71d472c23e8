// Stand-in for the engine's GUILayoutUtility, written from its callers: nothing is laid out, so every rect is empty.
namespace UnityEngine
{
	public class GUILayoutUtility
	{
		public static Rect GetLastRect()
		{
			return new Rect(0f, 0f, 1f, 1f);
		}

		public static Rect GetRect(float width, float height)
		{
			return new Rect(0f, 0f, width, height);
		}

		public static Rect GetRect(float width, float height, params GUILayoutOption[] options)
		{
			return new Rect(0f, 0f, width, height);
		}

		public static Rect GetRect(float width, float height, GUIStyle style, params GUILayoutOption[] options)
		{
			return new Rect(0f, 0f, width, height);
		}

		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			Vector2 size = style != null ? style.CalcSize(content) : Vector2.zero;
			return new Rect(0f, 0f, size.x, size.y);
		}
	}
}
