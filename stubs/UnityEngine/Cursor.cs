// Stand-in for the engine's Cursor, written from its callers: holds the state it is given.
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;

		public static CursorLockMode lockState { get; set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}
}
