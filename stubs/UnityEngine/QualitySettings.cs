// Stand-in for the engine's QualitySettings, written from its callers: holds the values it is given.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
		public static float shadowDistance { get; set; } = 150f;
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
		public static float lodBias { get; set; } = 1f;
		public static int masterTextureLimit { get; set; }

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index)
		{
			s_Level = index;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = index;
		}

		private static int s_Level;
	}
}
