/*
 * Provides the console window for the custom-shells cannon, adding a tab for choosing ammo
 * controllers and guarding unapplied edits. Opening the window resets the working list to the live
 * one. Closing it with pending changes shows an apply-or-discard popup instead, and either answer
 * then closes the window. A paste reloads the controllers from saved data and rebuilds the window.
 */
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Special.PopUps;

public class WorldWarCannonCustomShellsUi : WorldWarCannonUi<WorldWarCannonCustomShells>
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("ACGuns_WorldWarCannon_CustomShellsUI", $"");

    public WorldWarCannonCustomShellsUi(WorldWarCannonCustomShells weapon) : base(weapon)
    {
        this._focus.DiscardAmmoModifications();
    }

    protected ConsoleWindow _mainWindow = null;

    /// <summary>
    /// On a rebuild the window opens on the new tab; a fresh open instead clears the selected row
    /// and controller.
    /// </summary>
    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
        ConsoleUiScreen consoleUiScreen = new SimpleCannonCustomShellsTab(consoleWindow, this._focus);
        consoleWindow.AllScreens.Add(consoleUiScreen);

        if (this._focus.IsRebuildingUI)
        {
            consoleWindow.Screen = consoleUiScreen;
            this._focus.IsRebuildingUI = false;
        }
        else
        {
            this._focus.CurrentAmmoControllerSelectedIndex = -1;
            this._focus.CurrentAmmoControllerComplete = null;
        }

        this._mainWindow = consoleWindow;
        return consoleWindow;
    }

    /// <summary>
    /// Returning false keeps the window open while the popup waits; its callback applies or
    /// discards and then closes through _mainWindow, which is cleared only on a direct close.
    /// </summary>
    public override bool OnBeforeWindowClose()
    {
        if (this._focus.IsSelectedAmmoControllersListChanged)
        {
            GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_AmmoControllersSelection", "Apply the ammo controllers selection changes?"), _locFile.Get("Popup_AmmoControllersSelection_Tip", "If you do not apply the changes, they will be lost"), (bool b) => { if (b) { _focus.ApplyAmmoModifications(); _mainWindow.CloseWindow(); } else { _focus.DiscardAmmoModifications(); _mainWindow.CloseWindow(); } }, _locFile.Get("Popup_AmmoControllerSelection_Apply", "Apply"), _locFile.Get("Popup_AmmoControllerSelection_Discard", "Discard")));
            return false;
        }
        else
        {
            this._mainWindow = null;
            return true;
        }
    }

    /// <summary>
    /// The live list is reloaded from the pasted Data first, then copied to the working list so
    /// nothing shows as pending, and only then is the window rebuilt.
    /// </summary>
    public override void AfterPasteFromUI()
    {
        base.AfterPasteFromUI();
        this._focus.LoadAmmoControllers();
        this._focus.DiscardAmmoModifications();
        base.TriggerRebuild();
    }
}
