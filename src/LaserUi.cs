/*
 * Extends the base weapon console for a laser with a colour section: a header, RGB adjusters bound
 * to the laser's colour, and a preview swatch whose colour comes from a lambda over the laser.
 */
using System;
using UnityEngine;
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Factories;

/// <summary>
/// Provides console UI functionality.
/// </summary>
public class LaserUi : WeaponUi<Laser>
{
    public static ILocFile _locFile = Loc.GetFile("SimpleWeapons_LaserUI");

    public LaserUi(Laser focus) : base(focus)
    {
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        // Starts from the window the base weapon console builds, so the colour controls are added
        // to that window's screen instead of to a new one.
        ConsoleWindow consoleWindow = base.BuildInterface(suggestedName);
        consoleWindow.Screen.CreateHeader(_locFile.Get("Header_SimpleLaserConfiguration", "Simple Laser Configuration", true), new ToolTip(_locFile.Get("Header_SimpleLaserConfiguration_Tip", "Configure the color of the laser beam", true), 200f), 0);
        ScreenSegmentStandard standardSegment = consoleWindow.Screen.CreateStandardSegment(0);
        standardSegment.SpaceAbove = 30f;
        ColorBuilder colourBuilder = new ColorBuilder(standardSegment);
        // The adjusters edit LaserData.Color, the same value the preview lambda reads, so changes
        // made with them show in the swatch.
        colourBuilder.RgbAdjust(_focus.LaserData.Color, false);
        standardSegment.AddInterpretter<SubjectiveColorDisplay<Laser>>(new SubjectiveColorDisplay<Laser>(this._focus, M.m<Laser>(_locFile.Get("Popup_ColorPreview", "Color preview", true)), M.m<Laser>(new ToolTip(_locFile.Get("Popup_ColorPreview_Tip", "The color of the laser beam", true), 200f)), M.m<Laser>((Func<Laser, Color>)((Laser I) => (Color)I.LaserData.Color)))
        {
            PrescribedHeight = new PixelSizing(60f, Dimension.Height)
        });
        // Adds space after the colour section before the window is returned.
        consoleWindow.Screen.CreateSpace(0);
        return consoleWindow;
    }
}
