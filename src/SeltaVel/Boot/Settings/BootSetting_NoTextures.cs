/*
 * Stops mod texture loading at any setting time, then drops out of the script.
 */
using SeltaVel.Modding.Helper;

namespace SeltaVel.Boot.Settings
{
	public class BootSetting_NoTextures : AbstractBootSetting
	{
		public override bool Apply(SettingTime time)
		{
			ModBootSettings.LoadTextures = false;
			return true;
		}
	}
}
