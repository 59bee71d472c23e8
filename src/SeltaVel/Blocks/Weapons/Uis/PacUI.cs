/*
 * Builds the particle cannon's console window by taking the base weapon window and appending two
 * screens, a main tab and then a colour tab, both bound to the same cannon.
 */
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Blocks.Weapons.Uis
{
    public class PacUi : WeaponUi<ParticleCannon>
    {
        public PacUi(ParticleCannon weapon) : base(weapon) {}

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
            consoleWindow.AllScreens.Add(new PacTab(consoleWindow, this._focus));
            consoleWindow.AllScreens.Add(new PacColorTab(consoleWindow, this._focus));
            return consoleWindow;
        }
    }
}
