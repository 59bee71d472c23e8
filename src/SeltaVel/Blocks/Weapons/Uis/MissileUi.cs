/*
 * Builds the standard weapon window through the base class, then adds a missile-specific tab after
 * the screens already in it.
 */
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.Weapons.Uis {
	public class MissileUi : WeaponUi<MissileControl>
	{
		public MissileUi(MissileControl weapon)
			: base(weapon)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
			consoleWindow.AllScreens.Add(new MissileTab(consoleWindow, _focus));
			return consoleWindow;
		}
	}
}
