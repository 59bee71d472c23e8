/*
 * Turns localisation off at any setting time, returning true so it runs once.
 */
namespace SeltaVel.Boot.Settings
{
	public class BootSetting_NoLocalisation : AbstractBootSetting
	{
		public override bool Apply(SettingTime time)
		{
			BootSettings.Localisation = false;
			return true;
		}
	}
}
