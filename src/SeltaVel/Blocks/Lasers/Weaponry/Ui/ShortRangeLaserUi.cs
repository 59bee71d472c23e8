/*
 * Builds the short-range laser's window from the base weapon UI and adds a ShortRangeLaserTab
 * bound to this laser.
 */
using SeltaVel.Blocks.Lasers.Weaponry;
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.Lasers.Weaponry.Ui
{
	public class ShortRangeLaserUi : WeaponUi<ShortRangeLaser>
	{
		public ShortRangeLaserUi(ShortRangeLaser weapon)
			: base(weapon)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
			consoleWindow.AllScreens.Add(new ShortRangeLaserTab(consoleWindow, _focus));
			return consoleWindow;
		}
	}
}
