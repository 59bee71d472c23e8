/*
 * Builds the console window for a fusing box, whose controls read and write the box's FusingData
 * directly. A top segment holds six fuse on/off toggles, each bound by property name. A second
 * segment holds one slider per fuse setting, and each slider is shown only while its fuse toggle
 * is on. The two altitude sliders share bound getters that read the world's altitude limits. A
 * final summary line shows the fuse count and the resulting shell health, and it appears only when
 * at least one fuse is selected.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using static SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

public class CramFusingUi : ConsoleUi<CannonFusingBox>
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

    static CramFusingUi()
    {
        // Loaded once per type. Every key fetched below passes a default English text to Get.
        _locFile = Loc.GetFile("CRAM_FusingUI");
    }

    public CramFusingUi(CannonFusingBox focus) : base(focus)
    {
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        // The window is fixed at 400 by 500 in a scaled rectangle offset by 10,10, and it shows no
        // text prompt.
        ConsoleWindow consoleWindow = base.NewWindow(0, _locFile.Get("WindowTitle", "CRAM Fusing Box", true), new ScaledRectangle(10f, 10f, 400f, 500f));
        consoleWindow.DisplayTextPrompt = false;
        consoleWindow.Screen.CreateHeader(_locFile.Get("Section_FuseSelection", "Fuse Selection", true), new ToolTip(_locFile.Get("Section_FuseSelection_Tip", "Select which fuses to include in the shell.", true), 200f));
        ScreenSegmentStandard fuseSelectionSegment = consoleWindow.Screen.CreateStandardSegment();
        // Each toggle binds to a CramFusingData property by the name its lambda returns, so the
        // string must match the property name exactly. The lambda ignores its argument.
        fuseSelectionSegment.AddInterpretter<SubjectiveToggle<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<bool>>>(Toggle<CramFusingData>(_focus.FusingData, (CramFusingData x) => "UseLowAltitude"));
        fuseSelectionSegment.AddInterpretter<SubjectiveToggle<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<bool>>>(Toggle<CramFusingData>(_focus.FusingData, (CramFusingData x) => "UseHighAltitude"));
        fuseSelectionSegment.AddInterpretter<SubjectiveToggle<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<bool>>>(Toggle<CramFusingData>(_focus.FusingData, (CramFusingData x) => "UseTimed"));
        fuseSelectionSegment.AddInterpretter<SubjectiveToggle<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<bool>>>(Toggle<CramFusingData>(_focus.FusingData, (CramFusingData x) => "UseInertial"));
        fuseSelectionSegment.AddInterpretter<SubjectiveToggle<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<bool>>>(Toggle<CramFusingData>(_focus.FusingData, (CramFusingData x) => "UsePenetration"));
        fuseSelectionSegment.AddInterpretter<SubjectiveToggle<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<bool>>>(Toggle<CramFusingData>(_focus.FusingData, (CramFusingData x) => "UseTimeFromSurface"));
        consoleWindow.Screen.CreateHeader(_locFile.Get("Section_FuseEditing", "Fuse Editing", true), new ToolTip(_locFile.Get("Section_FuseEditing_Tip", "Edit the settings of the fuses you have selected", true), 200f));
        ScreenSegmentStandard fuseEditingSegment = consoleWindow.Screen.CreateStandardSegment();
        // A null formatter is passed, so the slider is left to whatever display Quick.SliderNub
        // uses by default.
        SubjectiveFloatClampedWithNub<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>> lowAltitudeSlider = fuseEditingSegment.AddInterpretter(Quick.SliderNub<CramFusingData>(_focus.FusingData, (CramFusingData x) => "LowAltitude", (System.Func<float, string>)null));
        SubjectiveFloatClampedWithNub<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>> highAltitudeSlider = fuseEditingSegment.AddInterpretter(Quick.SliderNub<CramFusingData>(_focus.FusingData, (CramFusingData x) => "HighAltitude", (System.Func<float, string>)null));
        // The display conditions are evaluated against _focus.FusingData when called, so flipping
        // a toggle above hides or shows the matching slider without rebuilding the window.
        lowAltitudeSlider.SetConditionalDisplayFunction(() => _focus.FusingData.UseLowAltitude);
        highAltitudeSlider.SetConditionalDisplayFunction(() => _focus.FusingData.UseHighAltitude);
        // This local only aliases the low-altitude slider so that the chained assignment below can
        // give both sliders one shared lower-bound getter.
        SubjectiveFloatClampedWithNub<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>> lowSliderForMin = lowAltitudeSlider;
        // One getter object becomes the _min of both altitude sliders. Its lambda reads
        // WorldSpecification.i when invoked, not a value captured here.
        IVS<float, SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>> minAltitudeGetter = (highAltitudeSlider._min = SeltaVel.Ui.Consoles.Getters.M.m((SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> x) => WorldSpecification.i.BoardLayout.SensibleMinimumAltitude));
        lowSliderForMin._min = minAltitudeGetter;
        SubjectiveFloatClampedWithNub<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>> lowSliderForMax = lowAltitudeSlider;
        // This does the same for the upper bound: both altitude sliders share one getter that
        // reads SensibleMaximumAltitude.
        IVS<float, SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>> maxAltitudeGetter = (highAltitudeSlider._max = SeltaVel.Ui.Consoles.Getters.M.m((SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float> x) => WorldSpecification.i.BoardLayout.SensibleMaximumAltitude));
        lowSliderForMax._max = maxAltitudeGetter;
        // The remaining sliders are not stored, because setting their display condition is the
        // only further setup they need.
        fuseEditingSegment.AddInterpretter(Quick.SliderNub<CramFusingData>(_focus.FusingData, (CramFusingData x) => "TimeDelay", (System.Func<float, string>)null)).SetConditionalDisplayFunction(delegate
        {
            return _focus.FusingData.UseTimed;
        });
        fuseEditingSegment.AddInterpretter(Quick.SliderNub<CramFusingData>(_focus.FusingData, (CramFusingData x) => "InertialAngle", (System.Func<float, string>)null)).SetConditionalDisplayFunction(delegate
        {
            return _focus.FusingData.UseInertial;
        });
        fuseEditingSegment.AddInterpretter(Quick.SliderNub<CramFusingData>(_focus.FusingData, (CramFusingData x) => "PenetrationDepth", (System.Func<float, string>)null)).SetConditionalDisplayFunction(delegate
        {
            return _focus.FusingData.UsePenetration;
        });
        fuseEditingSegment.AddInterpretter(Quick.SliderNub<CramFusingData>(_focus.FusingData, (CramFusingData x) => "FirstSurfaceTime", (System.Func<float, string>)null)).SetConditionalDisplayFunction(delegate
        {
            return _focus.FusingData.UseTimeFromSurface;
        });
        ScreenSegmentStandard summarySegment = consoleWindow.Screen.CreateStandardSegment();
        // The added 30 units of space set the summary apart from the sliders.
        summarySegment.SpaceAbove = 30f;
        // The health figure is 100 times FuseHealthFactor, passed through Rounding.R0 before
        // formatting. For example, a factor of 0.8 gives 80 in the text.
        summarySegment.AddInterpretter(SubjectiveDisplay<CannonFusingBox>.Quick(_focus, SeltaVel.Ui.Consoles.Getters.M.m((CannonFusingBox I) => _locFile.Format("String_ShellHealthFactor", "Fuse count: <<{0}>>. Shell health reduced to <<{1}%>>", _focus.FusingData.FuseCount, Rounding.R0(100f * _focus.FusingData.FuseHealthFactor))))).SetConditionalDisplayFunction(delegate
        {
            // This hides the line when no fuse is selected, because a zero count has nothing to
            // summarise.
            return _focus.FusingData.FuseCount > 0;
        });
        return consoleWindow;
    }
}
