/*
 * Contract for a boot setting that Apply runs for a given SettingTime, returning a bool.
 */
namespace SeltaVel.Boot.Settings
{
	public interface IBootSetting
	{
		bool Apply(SettingTime time);
	}
}
