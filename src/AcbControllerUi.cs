/*
 * Opens one configuration window for a controller, with one tab per button. Each tab is a
 * ButtonConfig bound to that button. The constructor also prepares a shape drop-down per button,
 * filled with every known button shape.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ui.Consoles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Timing;
using UnityEngine;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Common.CarriedObjects;

/// <summary>
/// The Controller button UI.
/// </summary>
public class AcbControllerUi : ConsoleUi<AcbController>
{
    protected List<DropDownMenuAlt<int>> _buttonShapesDropDownMenus = new List<DropDownMenuAlt<int>>();

    public static ILocFile _locFile;

    static AcbControllerUi()
    {
        _locFile = Loc.GetFile("Control_ACBControllerUI");
    }

    public AcbControllerUi(AcbController focus) : base(focus)
    {
        for (int i = 0; i < _focus.NbButtons; i++)
        {
            DropDownMenuAlt<int> oneDropDownMenu = new DropDownMenuAlt<int>();
            oneDropDownMenu.SetItems(ButtonShape.AllButtonShapesItems.ToArray());
            _buttonShapesDropDownMenus.Add(oneDropDownMenu);
        }
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        float margins = 0.01f;

        // StandardFractional gives the window's position and size as fractions, here with equal
        // 0.01 margins and a 0.5 by 0.95 size.
        ConsoleWindow window = NewWindow(0, _locFile.Get("WindowTitle", "ACB Controller Configuration"),
            new StandardFractional(margins, margins, 0.5f, 0.95f));
        window.DisplayTextPrompt = false; //if this is 'true' then we need to provide a suggested name for a configuration eg suggestedName "Flight Computer". When used, the resulting config would be called 'Flight Computer 01', 'Flight Computer 02' etc.

        var buttonSubspaces = new List<SuperScreen>();
        // Tabs follow button index order, so tab i edits GetButton(i). A controller with no
        // buttons passes an empty array to SetMultipleTabs.
        for (int i = 0; i < _focus.NbButtons; i++)
        {
            buttonSubspaces.Add(new ButtonConfig(window, _focus.GetButton(i)));
        }

        window.SetMultipleTabs(buttonSubspaces.ToArray());
        return window;
    }
}
