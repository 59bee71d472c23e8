using SeltaVel.Ui.Examples.Credits;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	/// <summary>
	/// The game's credits, shown from the main menu's "Credits" button. The names of the credit
	/// list are not part of this source tree, so the list starts without sections.
	/// </summary>
	public class FtdCredits : CreditList
	{
	}
}
