/*
 * Builds a console window for any LightFitting subtype T that edits the fitting's LightData. The
 * window holds a colour section with RGB adjusters and a preview swatch, a bar for intensity and a
 * bar for range, then a table row with a Shadows label and one toggle per LightShadowsType value.
 * Each control reads from and writes to _focus.LightData.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using UnityEngine;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

public class LightFittingUI<T> : ConsoleUi<T> where T : LightFitting
{
    public static ILocFile _locFile = Loc.GetFile("Decor_LightFittingUI");

    public LightFittingUI(T focus) : 
        base(focus)
    {
    }

    public override void SetGuiSettings()
    {
        base.SetGuiSettings();
    }
    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        // Makes a new window instead of extending one built by the base class, so every control
        // shown comes from this method.
        ConsoleWindow window = base.NewWindow(0, _locFile.Get("WindowTitle", "Light", true), new ScaledRectangle(20f, 20f, 300f, 280f));
        window.DisplayTextPrompt = false;
        window.Screen.CreateHeader(_locFile.Get("Header_ColorSettings", "Color settings", true), new ToolTip(_locFile.Get("Header_ColorSettings_Tip", "Configure the color", true), 200), 0);
        ScreenSegmentStandard seg = window.Screen.CreateStandardSegment(0);

        ColorBuilder colorBuilder = new ColorBuilder(seg);
        colorBuilder.RgbAdjust(_focus.LightData.Color, false);

        seg.AddInterpretter<SubjectiveColorDisplay<T>>(new SubjectiveColorDisplay<T>(
            _focus,
            M.m<T>(_locFile.Get("Popup_ColorPreview", "Color preview", true)),
            M.m<T>(new ToolTip(_locFile.Get("Popup_ColorPreview_Tip", "The color of the light", true), 200f)),
            M.m<T>((Func<T, Color>)((T I) => (Color)I.LightData.Color))
        )
        {
            PrescribedHeight = new PixelSizing(60, Dimension.Height)
        });

        // Intensity is found by reflection on the property name, so renaming that property would
        // make GetProperty return null here. The label shows the raw value.
        seg.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<LightFittingData>.Quick(_focus.LightData,
            _focus.LightData.GetType().GetProperty("Intensity"),
            (float f) => string.Format("{0}", f)
        ));
        // Range uses explicit getter and setter lambdas. MaxRange is read once while the window is
        // built, so a later change to it does not rescale this bar.
        seg.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<LightFittingData>.Quick(_focus.LightData, 1f, _focus.LightData.MaxRange, 1f, _focus.LightData.MaxRange / 2f,
            M.m<LightFittingData>((LightFittingData I) => (float)I.Range),
            _locFile.Get("Bar_SetLightRange", "Set light range to {0}m", true),
            (Action<LightFittingData, float>)((LightFittingData I, float f) => { I.Range.Us = f; }),
            new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Bar_SetLightRange_Tip", "The range of illumination of the light", true), 200)
        ));

        // The table created with 4 and 2 holds the Shadows label followed by one toggle per enum
        // value.
        ScreenSegmentTable sliderRow = window.Screen.CreateTableSegment(4, 2);
        // One tooltip string is shared by the label and every toggle.
        var tooltip = _locFile.Get("Bar_SetLightShadows_Tip", "Turn shadows on or off. Lights that cast shadows affect rendering performance significantly. <b>You'll only see shadows if you have \"Enable extra shadow creators\" active in the Graphics tab of the options menu.</b>", true);
        sliderRow.AddInterpretter(StringDisplay.Quick(_locFile.Get("Bar_SetLightShadows", "Shadows", true), tooltip));

        // Toggles come from Enum.GetValues and are named with Enum.GetName, so a new
        // LightShadowsType member gets its own toggle. Each lambda captures that iteration's
        // value.
        foreach (LightShadowsType CurrentShadowType in Enum.GetValues(typeof(LightShadowsType)))
        {
            sliderRow.AddInterpretter(SubjectiveToggle<LightFittingData>.Quick(_focus.LightData, Enum.GetName(typeof(LightShadowsType), CurrentShadowType), tooltip, (LightFittingData I, bool b) =>
            {
                // Only switching a toggle on sets the mode, and switching one off leaves Shadows
                // as it was. The getter marks on just the toggle that matches, so the row acts as
                // a single choice.
                if (b)
                {
                    I.Shadows.Us = CurrentShadowType;
                }
            }, (LightFittingData I) => I.Shadows.Us == CurrentShadowType));
        }

        return window;
    }
}
