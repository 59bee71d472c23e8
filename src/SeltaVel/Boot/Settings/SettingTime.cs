/*
 * Moments when a boot setting can be applied; OnLoadOfBootScript is the only one.
 */
namespace SeltaVel.Boot.Settings
{
	public enum SettingTime
	{
		OnLoadOfBootScript
	}
}
