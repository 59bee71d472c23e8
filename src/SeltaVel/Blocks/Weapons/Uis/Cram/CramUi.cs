using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.Weapons.Uis.Cram
{
	/// <summary>
	/// Weapon window for CRAM cannons. It adds the packer refit tab after the standard screens.
	/// </summary>
	public class CramUi : WeaponUi<CannonFiringPiece>
	{
		public CramUi(CannonFiringPiece weapon)
			: base(weapon)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
			consoleWindow.AllScreens.Add(new CramReconfigureTab(consoleWindow, _focus));
			return consoleWindow;
		}
	}
}
