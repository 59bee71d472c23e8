/*
 * Builds a two-column console screen for choosing the ammo controllers a weapon fires. The left
 * column lists the controllers on the sub-construct, if the weapon sits on one, and then those on
 * the main construct. The right column lists the weapon's current selection. Both columns use two
 * clicks: the first click marks an entry, and a second click on the same entry adds it to, or
 * removes it from, the focus's UiSelectedAmmoControllers. That list is capped at 10 entries. Edits
 * rebuild the screen, and the Apply button passes the list to ApplyAmmoModifications. Button
 * colours and tooltips are lambdas that read the focus state each time they are shown.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Core;
using SeltaVel.Core.UiSounds;

public class SimpleCannonCustomShellsTab : SuperScreen<WorldWarCannonCustomShells>
{
    /// <summary>
    /// Shared by every instance and loaded once by the static constructor; each Get or Format call
    /// takes a key plus the English fallback text.
    /// </summary>
    public static ILocFile _locFile;

    static SimpleCannonCustomShellsTab()
    {
        _locFile = Loc.GetFile("ACGuns_SimpleCannonCustomShellsTab");
    }

    /// <summary>
    /// Upper bound on the weapon's selected list. AddAmmoController refuses additions at this size,
    /// and the left-column colour and tooltip helpers show the list as full.
    /// </summary>
    protected const int MAX_NB_AMMO_CONTROLLERS = 10;

    public override Content Name => new Content(_locFile.Get("Section_ApsShellsSelection", "APS shells selection"), new ToolTip(_locFile.Get("Section_ApsShellsSelection_Tip", "Select the shells to fire for this simple weapon"), 200f), "AcSimpleCustom");


    public SimpleCannonCustomShellsTab(ConsoleWindow window, WorldWarCannonCustomShells focus)
        : base(window, focus)
    {

    }

    /// <summary>
    /// The Apply button sits in its own standard segment above the columns. Headers and controller
    /// buttons go into column 0 until CurrentColumn is incremented, and everything after that lands
    /// in column 1.
    /// </summary>
    public override void Build()
    {
        ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment();
        SubjectiveButton<WorldWarCannonCustomShells> subjectiveButton = screenSegmentStandard.AddInterpretter(SubjectiveButton<WorldWarCannonCustomShells>.Quick(_focus, _locFile.Get("Button_Apply", "Apply"), new ToolTip(_locFile.Get("Button_Apply_Tip", "Apply the modifications"), 200f), (WorldWarCannonCustomShells I) => I.ApplyAmmoModifications()));
        // Re-evaluated against the focus on each refresh: the button and its text are white while
        // IsSelectedAmmoControllersListChanged is true, and grey otherwise.
        subjectiveButton.Color = M.m((WorldWarCannonCustomShells I) => (I.IsSelectedAmmoControllersListChanged) ? Color.white : Color.grey);
        subjectiveButton.TextColor = M.m((WorldWarCannonCustomShells I) => (I.IsSelectedAmmoControllersListChanged) ? Color.white : Color.grey);
        var columns = base.AddSegment(new ScreenSegmentColumns(this, 2));
        // Sub-construct controllers are listed only when the weapon is on a sub-construct, and
        // they appear before the main construct's.
        if (_focus.IsOnSubConstructable)
        {
            columns.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Subconstruct", "Sub-construct"), _locFile.Get("Display_Subconstruct_Tip", "The ammo controllers on our sub-construct")));
            foreach (AdvAmmoController controller in _focus.GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.AmmoControllerStore.Blocks)
            {
                this.Gui_DispControllerInCompleteList(columns, controller);

            }
        }
        columns.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Mainconstruct", "MainConstruct"), _locFile.Get("Display_Mainconstruct_Tip", "The ammo controllers on the main construct")));
        foreach (AdvAmmoController controller in _focus.MainConstruct.iBlockTypeStorageSpecific.AmmoControllerStore.Blocks)
        {
            this.Gui_DispControllerInCompleteList(columns, controller);

        }
        columns.CurrentColumn++;
        columns.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Weapon", "Weapon"), _locFile.Get("Display_Weapon_Tip", "The ammo controllers selected for this weapon")));
        // Buttons are made per index rather than per controller. A controller added twice
        // therefore appears as two entries, and each is removed on its own.
        for (int i = 0; i < _focus.UiSelectedAmmoControllers.Count; i++)
        {
            this.Gui_DispControllerInSelectedList(columns, i);
        }
    }






    /// <summary>
    /// A click on an index other than CurrentAmmoControllerSelectedIndex only highlights it, and
    /// clicking it again removes that entry. Example: with index 2 highlighted, clicking 0
    /// highlights 0, and clicking 0 again removes it, so the later entries shift down by one.
    /// </summary>
    protected void RemoveAmmoController(int ammoControllerIndex)
    {

        bool IsDoubleClickOnSelected = ammoControllerIndex == _focus.CurrentAmmoControllerSelectedIndex;

        if (IsDoubleClickOnSelected)
        {
            _focus.UiSelectedAmmoControllers.RemoveAt(ammoControllerIndex);
            _focus.IsRebuildingUI = true;
            // A rebuild is needed because the right-column buttons are created in Build with fixed
            // indices. Without it, the old buttons would keep pointing at positions that have
            // shifted.
            TriggerRebuild();
        }
        else
        {
            _focus.CurrentAmmoControllerSelectedIndex = ammoControllerIndex;
        }

        GUISoundManager.GetSingleton().PlayBeep();
    }


    /// <summary>
    /// An incompatible controller plays the failure sound and changes nothing. A compatible one
    /// that is not the current candidate becomes CurrentAmmoControllerComplete. Clicking the
    /// candidate again appends it if fewer than 10 are selected. No membership check is made, so
    /// the same controller can be added more than once.
    /// </summary>
    protected void AddAmmoController(AdvAmmoController ammoController)
    {
        bool isClickOnFocused = ammoController == _focus.CurrentAmmoControllerComplete;

        if (_focus.IsCompatible(ammoController))
        {
            if (isClickOnFocused)
            {
                // At 10 entries the add is refused with the failure sound, and the candidate stays
                // set.
                if (_focus.UiSelectedAmmoControllers.Count < MAX_NB_AMMO_CONTROLLERS)
                {
                    _focus.UiSelectedAmmoControllers.Add(ammoController);
                    _focus.IsRebuildingUI = true;
                    TriggerRebuild();
                    GUISoundManager.GetSingleton().PlayBeep();
                }
                else
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
            else
            {
                _focus.CurrentAmmoControllerComplete = ammoController;
                GUISoundManager.GetSingleton().PlayBeep();
            }
        }
        else
        {
            GUISoundManager.GetSingleton().PlayFailure();
        }

    }

    /// <summary>
    /// Right-column colour is grey for an out-of-range index or a null entry, green for the
    /// highlighted index, and white otherwise. The range check covers buttons whose index is no
    /// longer in the list.
    /// </summary>
    protected Color GetButtonColorSelected(int ammoControllerToDisplayIndex)
    {
        if (ammoControllerToDisplayIndex < 0 || _focus.UiSelectedAmmoControllers.Count <= ammoControllerToDisplayIndex) return Color.grey;

        AdvAmmoController ammoControllerToDisplay = _focus.UiSelectedAmmoControllers[ammoControllerToDisplayIndex];

        if (null == ammoControllerToDisplay) return Color.grey;

        bool isCurrentlyUISelected = ammoControllerToDisplayIndex == _focus.CurrentAmmoControllerSelectedIndex;


        if (isCurrentlyUISelected) return Color.green;

        return Color.white;
    }

    /// <summary>
    /// Left-column colour is grey once the list holds 10 entries or when the controller is
    /// incompatible. It is green for the current candidate and white for other compatible
    /// controllers.
    /// </summary>
    protected Color GetButtonColor(AdvAmmoController ammoControllerToDisplay)
    {
        if (null == ammoControllerToDisplay) return Color.grey;
        bool isCurrentlySelected = ammoControllerToDisplay == _focus.CurrentAmmoControllerComplete;


        if (_focus.UiSelectedAmmoControllers.Count >= MAX_NB_AMMO_CONTROLLERS)
        {
            return Color.grey;
        }
        else if (_focus.IsCompatible(ammoControllerToDisplay))
        {
            if (_focus.UiSelectedAmmoControllers.Count >= MAX_NB_AMMO_CONTROLLERS) return Color.grey;
            else if (isCurrentlySelected) return Color.green;
            else return Color.white;
        }
        else
        {
            return Color.grey;
        }
    }

    /// <summary>
    /// Joins the shell part names from nose to tail, so parts A, B and C give "A, B, C". Removing
    /// the last two characters trims the trailing ", ". A controller with no model or no shell
    /// parts gets the localised "Not defined".
    /// </summary>
    protected string GetShellDescription(AdvAmmoController ammoController)
    {
        string text = string.Empty;
        if (ammoController.HasModel && (ammoController.ShellModelPartsAndmesh.ShellPartsCount > 0))
        {
            foreach (var shellModule in ammoController.ShellModelPartsAndmesh.ShellPartsNoseFirst)
            {
                text += shellModule.Name + ", ";
            }
            text = text.Remove(text.Length - 2);

        }
        else
        {
            text = _locFile.Get("String_NotDefined", "Not defined");
        }
        return text;
    }


    /// <summary>
    /// Checks run in this order: null controller, full list, a shell available at the weapon's
    /// calibre, then shell length. Only after all of them pass does the tooltip say what a click
    /// will do. The length test here is separate from the IsCompatible call that AddAmmoController
    /// uses.
    /// </summary>
    protected string GetCompleteListTooltipText(AdvAmmoController TheAmmoControllerToDisplay)
    {
        if (null == TheAmmoControllerToDisplay) return _locFile.Get("Return_NoAmmoController", "No ammo controller");

        bool isCurrentlySelected = (TheAmmoControllerToDisplay == (_focus.CurrentAmmoControllerComplete));


        if (_focus.UiSelectedAmmoControllers.Count >= MAX_NB_AMMO_CONTROLLERS) return _locFile.Get("Return_AmmoControllerListFull", "Weapon's ammo controller list is full");

        // Caliber is divided by 1000 before being passed as the diameter, so 150 becomes 0.15.
        ShellModel weaponShell = TheAmmoControllerToDisplay.GetShellAtDiameter(_focus.Caliber / 1000f, _focus.DamageMultiplier);
        if (weaponShell == null) return _locFile.Get("Return_AmmoControllerIsNotValid", "The shell in the ammo controller is not valid");
        // A shell exactly at MaxShellLength, or above it by at most 0.00001, still counts as
        // valid, so floating-point rounding does not reject it.
        bool isLengthValid = !(weaponShell.Propellant.TotalLength > (_focus.MaxShellLength + 0.00001));

        if (isLengthValid)
        {
            if (isCurrentlySelected) return _locFile.Get("Return_WillAddControllerToList", "Will add the ammo controller to the weapon list");
            else return _locFile.Get("Return_WillSelectControllerButNotAdd", "Will select the ammo controller (it won't add it to the weapon's list, you will have to click again)");
        }
        else
        {
            return _locFile.Get("Return_AmmoControllerIsTooLong", "The shell in the ammo controller is too long for the weapon");

        }

    }








    /// <summary>
    /// Mirrors RemoveAmmoController. The highlighted index says a click removes it, and any other
    /// index says a click only highlights it.
    /// </summary>
    protected string GetSelectedListTooltipText(int ammoControllerToDisplayIndex)
    {
        string text = string.Empty;
        if (ammoControllerToDisplayIndex < 0 || _focus.UiSelectedAmmoControllers.Count <= ammoControllerToDisplayIndex) return _locFile.Get("Return_NoAmmoController", "No ammo controller");

        AdvAmmoController ammoControllerToDisplay = _focus.UiSelectedAmmoControllers[ammoControllerToDisplayIndex];

        if (null == ammoControllerToDisplay) return _locFile.Get("Return_NoAmmoController", "No ammo controller");

        bool isCurrentlySelected = ammoControllerToDisplayIndex == _focus.CurrentAmmoControllerSelectedIndex;

        if (isCurrentlySelected) return _locFile.Get("Return_WillRemoveAmmoController", "Will remove the ammo controller to the weapon list");
        else return _locFile.Get("Return_WillSelectControllerButNotAdd2", "Will select the ammo controller (it won't remove it from the weapon's list, you will have to click again)");
    }

    /// <summary>
    /// Creates one left-column button bound to the controller itself. Its label is fixed at build
    /// time, while the tooltip and colour are recomputed from the controller. The label shows the
    /// name, the shell and casing part counts, and the last entry of AllParts as the nose cone,
    /// which is left blank when AllParts is empty.
    /// </summary>
    private void Gui_DispControllerInCompleteList(ScreenSegmentAbstract segment, AdvAmmoController TheAmmoControllerToDisplay)
    {
        if (null == TheAmmoControllerToDisplay) return;

        string text;
        // Any exception while reading the name or the parts falls back to the plain "Controller"
        // label, so one faulty controller still gets a button.
        try
        {
            if (TheAmmoControllerToDisplay.HasModel)
                text = _locFile.Format("String_ShellModulesCasingModules", "Controller '{0}':\n{1} shell modules {2} casing modules <color=cyan>({3} nose cone)</color>", TheAmmoControllerToDisplay.IdSet.ParseName(true), TheAmmoControllerToDisplay.ShellModelPartsAndmesh.ShellPartsCount, TheAmmoControllerToDisplay.ShellModelPartsAndmesh.ShellCasingPartsCount, ((TheAmmoControllerToDisplay.ShellModelPartsAndmesh.AllParts.Count == 0) ? "" : TheAmmoControllerToDisplay.ShellModelPartsAndmesh.AllParts[TheAmmoControllerToDisplay.ShellModelPartsAndmesh.AllParts.Count - 1].Name));
            else
                text = _locFile.Format("String_NoCustomisers", "Controller '{0}' (no customisers)", TheAmmoControllerToDisplay.IdSet.ParseName(true));
        }
        catch (Exception)
        {
            text = _locFile.Get("String_Controller", "Controller");
        }


        var button = segment.AddInterpretter(new
            SubjectiveButton<AdvAmmoController>(TheAmmoControllerToDisplay, M.m(text), M.m((AdvAmmoController I) => new ToolTip(GetCompleteListTooltipText(I), 200f)), null, (AdvAmmoController I) => AddAmmoController(I))
        );
        button.Color = M.m((AdvAmmoController I) => GetButtonColor(I));
        button.TextColor = M.m((AdvAmmoController I) => GetButtonColor(I));



    }

    /// <summary>
    /// Works like the left-column builder, but the button is bound to the list index. Click,
    /// tooltip and colour all look the controller up through UiSelectedAmmoControllers at that
    /// index, and out-of-range indices and null entries get no button.
    /// </summary>
    private void Gui_DispControllerInSelectedList(ScreenSegmentAbstract segment, int TheAmmoControllerToDisplayIndex)
    {
        if (TheAmmoControllerToDisplayIndex < 0 || _focus.UiSelectedAmmoControllers.Count <= TheAmmoControllerToDisplayIndex) return;

        AdvAmmoController TheAmmoControllerToDisplay = _focus.UiSelectedAmmoControllers[TheAmmoControllerToDisplayIndex];


        if (null == TheAmmoControllerToDisplay) return;


        string text;
        try
        {
            if (TheAmmoControllerToDisplay.HasModel)
                text = _locFile.Format("String_ShellModulesCasingModules", "Controller '{0}':\n{1} shell modules {2} casing modules <color=cyan>({3} nose cone)</color>", TheAmmoControllerToDisplay.IdSet.ParseName(true), TheAmmoControllerToDisplay.ShellModelPartsAndmesh.ShellPartsCount, TheAmmoControllerToDisplay.ShellModelPartsAndmesh.ShellCasingPartsCount, ((TheAmmoControllerToDisplay.ShellModelPartsAndmesh.AllParts.Count == 0) ? "" : TheAmmoControllerToDisplay.ShellModelPartsAndmesh.AllParts[TheAmmoControllerToDisplay.ShellModelPartsAndmesh.AllParts.Count - 1].Name));
            else
                text = _locFile.Format("String_NoCustomisers", "Controller '{0}' (no customisers)", TheAmmoControllerToDisplay.IdSet.ParseName(true));
        }
        catch (Exception)
        {
            text = _locFile.Get("String_Controller", "Controller");
        }


        var button = segment.AddInterpretter(new
            SubjectiveButton<int>(TheAmmoControllerToDisplayIndex, M.m<int>(text), M.m((int I) => new ToolTip(GetSelectedListTooltipText(I), 200f)), null, (int I) => RemoveAmmoController(I))
        );
        button.Color = M.m((int I) => GetButtonColorSelected(I));
        button.TextColor = M.m((int I) => GetButtonColorSelected(I));

    }

}
