/*
 * Defines a block whose tooltip gives its name, description and use prompt, and whose secondary
 * action toggles a control terminal window for this block. All its text comes from one shared
 * localisation file, with built-in fallback strings.
 */
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class ControlTerminal : Block
{
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Control terminal", true), _locFile.Get("SpecialDescription", "Allows you to control vehicles and view through cameras remotely", true));
        tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToUse", "Press <<Q>> to use remote vehicle controlers and cameras", true));
    }

    public override void Secondary(Transform T)
    {
        // A new GUI object is created on each call and toggled with this block as its subject.
        new ControlTerminalGUI().ActivateGui(this, GuiActivateType.Toggle);
    }

    public static ILocFile _locFile = Loc.GetFile("Control_ControlTerminal");
}
