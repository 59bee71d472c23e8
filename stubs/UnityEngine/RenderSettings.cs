// Stand-in for the engine's RenderSettings, written from its callers: holds the values it is given.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = Color.gray;
		public static float ambientIntensity { get; set; } = 1f;
		public static Material skybox { get; set; }
		public static Light sun { get; set; }
	}
}
