/*
 * Builds the console window for a helicopter spinner, with four tabs: spinner, rate control,
 * advanced controller options and stats. The rate tab gets a single-cell table holding a slider
 * bar for the spinner's rate governor. The slider reads the governor's bounds and governed value
 * and writes back through a setter that works even when that value is locked. When the spinner
 * supports yaw and pitch angles, two more sliders are added to the window's first screen.
 */
using SeltaVel.Blocks;
using SeltaVel.Blocks.DedicatedHelicopter.Ui;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
// ReSharper disable UnusedType.Global

public class HeliSpinnerUi : ConsoleUi<HelicopterSpinner>
{
    public static ILocFile _locFile;

    static HeliSpinnerUi()
    {
        _locFile = Loc.GetFile("Subobjects_SpinnerUI");
    }

    public HeliSpinnerUi(HelicopterSpinner focus) : base(focus) { }

    public override void SetGuiSettings()
    {
        base.SetGuiSettings();
        GuiSettings.QGui = true;
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        var window = NewWindow(0, _locFile.Get("DedibladeTitle", "Dediblade UI"), new CentralRectangle(0.5f, 0.9f));
        window.DisplayTextPrompt = false;

        var rateTab = new RespondingModuleTab(window, _focus.MainConstruct.SettingsRestricted,
            _focus.RateControl, _locFile.Get("Tab_SpinRateControl", "Spin rate control"));
        var spinnerTab = new SpinnerTab(window, _focus);
        var advControlTab =
            new ControlUiTab(window, _focus.Control, _locFile.Get("Tab_AdvControlllerOptions", "Adv Controlller Options"));

        var statsTab = new StatsTab(window, _focus);
        // This call sets the tab order, separately from the order in which the tabs were created.
        window.SetMultipleTabs(spinnerTab, rateTab, advControlTab, statsTab);
        rateTab.CreateHeader(_locFile.Get("Header_RotationRateController", "Rotation rate controller"), new ToolTip(
            _locFile.Get("Header_RotationRateController_Tip",
                "Adjust the rate of rotation when in <b>continuous</b> or <b>continuous (reverse)</b> modes"),
            200f));
        // A 1×1 table holds only the rate slider.
        var mainTable = rateTab.CreateTableSegment(1, 1);
        mainTable.SqueezeTable = false;
        // Bounds come from the governor's _min and _max. The displayed value is GovernedValue cast
        // to Var<float>, and the label shows the resting and current rates to three decimals.
        mainTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(
            M.m<AdvRespondingModuleVariableGoverner>(I=>I._min),
            M.m<AdvRespondingModuleVariableGoverner>(I=>I._max),
            M.m<AdvRespondingModuleVariableGoverner>(I => (Var<float>)I.GovernedValue),
            M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0),
            _focus.RateControl,
            M.m<AdvRespondingModuleVariableGoverner>(I =>
                _locFile.Format("Option_RestingRateRad/Sec", "Resting <<rate>>​​ {0}rad/sec, current <<rate>>​​ {1}rad/sec",
                    Rounding.R3(((Var<float>)I.GovernedValue)._Us), Rounding.R3(I.ControlValueNow))),
            (I, f) =>
            {
                // The lock state is saved and cleared so the write goes through with Locked false,
                // then restored, so editing the slider leaves the variable's lock setting as it
                // was.
                bool locked = ((Var<float>)I.GovernedValue).Locked;
                ((Var<float>)I.GovernedValue).Locked = false;
                ((Var<float>)I.GovernedValue).Us = f;
                ((Var<float>)I.GovernedValue).Locked = locked;
            },
            (I, f) => _locFile.Format("Option_RestingRateRad/Sec_Desc", "Set rate from {0}rad/sec to {1}rad/sec",
                I.GovernedValue, f),
            M.m<AdvRespondingModuleVariableGoverner>(
                new ToolTip(
                    _locFile.Get("Option_RestingRateRad/Sec_Tip",
                        "Set the rate of rotation in radians per second. The resting rate is affected by the manually changing the slider value and <b>non instantaneous</b> inputs. The current rate can be overriden by <b>instantaneous</b> inputs."),
                    200f)), "rate"));
        
        if (_focus.SupportsYawPitchAngle)
        {
            // A 2×1 table on the window's first screen holds the angle sliders.
            var pitchAngle = spinnerTab.Window.AllScreens[0].CreateTableSegment(2, 1);
            pitchAngle.SqueezeTable = false;
            // Each slider is looked up in _focus.Data by the fixed name its lambda returns; the
            // lambda ignores its argument.
            pitchAngle.AddInterpretter(
                Quick.Slider(_focus.Data, t => "RollAngle")) ;
            pitchAngle.AddInterpretter(
                Quick.Slider(_focus.Data, t => "PitchAngle"));
        }

        return window;
    }
}
