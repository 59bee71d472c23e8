/*
 * Process-wide flags that default to on; the shown boot settings only clear them.
 */
namespace SeltaVel.Boot.Settings
{
	public static class BootSettings
	{
		public static bool Localisation { get; set; } = true;
		public static bool SplashScreen { get; set; } = true;
	}
}
