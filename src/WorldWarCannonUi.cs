using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Ui.Consoles;

// the ui for the simple custom shell cannons, not much more than the mass cannon
public class WorldWarCannonUi<T> : WeaponUi<T> where T : WorldWarCannonBase
{
    /// <summary>
    /// The UI for the simple shell cannons only adds a SimpleCannonTab on top of the standard
    /// weapon UI.
    /// </summary>
    public WorldWarCannonUi(T weapon) : base(weapon)
    {
    }

    // add a custom tab
    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        ConsoleWindow cw = base.BuildInterface(suggestedName);

        // The extra tab goes after all the base screens.
        cw.AllScreens.Add(new SimpleCannonTab(cw, _focus));

        return cw;
    }
}
