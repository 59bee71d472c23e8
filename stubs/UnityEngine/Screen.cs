// Stand-in for the engine's Screen, written from its callers: a screen of the size last asked for.
namespace UnityEngine
{
	public static class Screen
	{
		private static int s_Width = 1920;
		private static int s_Height = 1080;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static float dpi
		{
			// Always 96, whatever the display.
			get { return 96f; }
		}

		public static bool fullScreen { get; set; }

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = s_Width;
				r.height = s_Height;
				r.refreshRate = 60;
				return r;
			}
		}

		public static Resolution[] resolutions
		{
			get { return new Resolution[] { currentResolution }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// Takes effect at once, unlike Unity, which switches when the current frame ends.
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			// The refresh rate is ignored; currentResolution always reports 60.
			SetResolution(width, height, fullscreen);
		}
	}
}
