/*
 * Builds the settings window for a missile winch. A description line shows the winch's maximum
 * usable power. Below it are three sliders and a toggle bound to the winch's WinchData, and an
 * "Apply to all" button. The localisation file is loaded once in the static constructor and shared
 * by every instance.
 */
namespace SeltaVel.Blocks.MissileComponents
{
    internal class MissileWinchUi : SeltaVel.Ui.Consoles.ConsoleUi<MissileWinch>
    {
        public MissileWinchUi(MissileWinch focus) : base(focus)
        {
        }
        static MissileWinchUi()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Missile_WinchUI");
        }
        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            base.GuiSettings.QGui = true;
        }
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        protected override SeltaVel.Ui.Consoles.ConsoleWindow BuildInterface(string suggestedName = "")
        {
            SeltaVel.Ui.Consoles.ConsoleWindow window = this.NewWindow(0, _locFile.Get("WindowTitle", "Missile winch", true), SeltaVel.Ui.Consoles.WindowSizing.GetSizeCentral(0.35f, 0.5f));
            window.DisplayTextPrompt = false;
            SeltaVel.Ui.Consoles.Segments.ScreenSegmentStandard segment = window.Screen.CreateStandardSegment(default(SeltaVel.Ui.Consoles.InsertPosition));
            // MaxPower is formatted into the text once, when the window is built.
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Simple.StringDisplay>(SeltaVel.Ui.Consoles.Interpretters.Simple.StringDisplay.Quick(_locFile.Format("Section_Description", "Set the winch settings. Note that for the currently loaded missile gauge the maximum power that can be used by this winch is {0}. Settings the power used higher than this will have no extra effect.", new object[]{_focus.MaxPower})));
            // Each slider binds to the WinchData entry named by the string its lambda returns,
            // here "Power".
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.SubjectiveFloatClampedWithBar<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<WinchData>(_focus.Data, (WinchData t) => "Power", null));
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.SubjectiveFloatClampedWithBar<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<WinchData>(_focus.Data, (WinchData t) => "WinchToRange", null));
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.SubjectiveFloatClampedWithBar<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<float>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<WinchData>(_focus.Data, (WinchData t) => "ReleaseTime", null));
            // The toggle binds to the boolean entry named "BreakAtMaxCableLength" in the same
            // WinchData.
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices.SubjectiveToggle<SeltaVel.Core.Serialisation.Parameters.Prototypes.Var<bool>>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Toggle<WinchData>(_focus.Data, (WinchData t) => "BreakAtMaxCableLength"));
            // Clicking runs ApplyToAll on the focused winch. The tooltip is created with width 200
            // and describes the copy to other connected winches.
            segment.AddInterpretter<SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.SubjectiveButton<MissileWinch>>(SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.SubjectiveButton<MissileWinch>.Quick(_focus, _locFile.Get("Button_ApplyToAll", "Apply to all", true), new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Button_ApplyToAll_Tip", "Copy the settings of this winch to all other winches connected to this missile system", true), 200f), (MissileWinch I) => I.ApplyToAll()));
            return window;
        }
    }
}
