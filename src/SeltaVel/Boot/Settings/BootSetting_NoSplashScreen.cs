/*
 * Turns the splash screen off whenever applied and is then removed from the script.
 */
namespace SeltaVel.Boot.Settings
{
	public class BootSetting_NoSplashScreen : AbstractBootSetting
	{
		public override bool Apply(SettingTime time)
		{
			BootSettings.SplashScreen = false;
			return true;
		}
	}
}
