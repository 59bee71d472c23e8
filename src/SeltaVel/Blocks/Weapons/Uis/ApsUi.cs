/*
 * Extends the generic weapon console for an advanced cannon firing piece by building the base
 * window and then appending an APS tab and a railgun tab.
 */
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Weapons.Uis
{
	public class ApsUi : WeaponUi<AdvCannonFiringPiece>
	{
		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow ConsoleWindow = base.BuildInterface(suggestedName);
			
			// Appended after the base window is built, so these tabs follow the screens it already
			// holds.
			ConsoleWindow.AllScreens.Add(new ApsTab(ConsoleWindow, this._focus));
			ConsoleWindow.AllScreens.Add(new RailgunTab(ConsoleWindow, this._focus));
			return ConsoleWindow;
		}

		public ApsUi(AdvCannonFiringPiece weapon) : base(weapon)
		{
		}
	}
}
