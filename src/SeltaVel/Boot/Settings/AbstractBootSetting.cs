/*
 * Base for settings; returning true from Apply removes the setting from its script.
 */
namespace SeltaVel.Boot.Settings
{
	public abstract class AbstractBootSetting : IBootSetting
	{
		public abstract bool Apply(SettingTime time);
	}
}
