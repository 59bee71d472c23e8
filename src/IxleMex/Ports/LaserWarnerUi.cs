/*
 * Builds a console settings window for a laser warner. A static constructor loads one localisation
 * file that every instance shares. BuildInterface creates a centred window titled from that file
 * and turns off its text prompt. It then adds a single middle segment holding three integer
 * sliders, one non-integer slider and a toggle, each bound to a field of the focus's Data object.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;

namespace IxleMex.Ports
{
    public class LaserWarnerUi : ConsoleUi<LaserWarner>
    {
        /// <summary>
        /// Loaded once per type by the static constructor; BuildInterface reads the window title
        /// from it, with "Laser warner" as the fallback text.
        /// </summary>
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static LaserWarnerUi()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("AI_LaserWarnerUI");
        }
        public LaserWarnerUi(LaserWarner focus) : base(focus) { }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = this.NewWindow(0, _locFile.Get("WindowTitle", "Laser warner", true), new CentralRectangle(0.4f, 0.3f));
            consoleWindow.DisplayTextPrompt = false;
            var f = consoleWindow.Screen.CreateStandardSegment(SeltaVel.Ui.Consoles.InsertPosition.Middle);
            f.SpaceAbove = 30;
            // nameof only turns each member into its name string; the lambda never reads the
            // field's value.
            f.AddInterpretter(Quick.SliderNubInt(_focus.Data, x => nameof(x.ManhattanDistanceToWarnWithin), null));
            f.AddInterpretter(Quick.SliderNubInt(_focus.Data, x => nameof(x.DispensorReleaseDistance), null));
            f.AddInterpretter(Quick.SliderNubInt(_focus.Data, x => nameof(x.DispensorReleaseNumber), null));
            // Unlike the three sliders above, PeriodBetweenWarnings gets the non-integer slider.
            f.AddInterpretter(Quick.SliderNub(_focus.Data, x => nameof(x.PeriodBetweenWarnings), null));
            f.AddInterpretter(Quick.Toggle(_focus.Data, x => nameof(x.WarnOnMissileLaser)));
            return consoleWindow;
        }
    }
}
