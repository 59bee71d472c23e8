/*
 * Builds the two console windows for a ControlBlock's settings. The main window holds condition
 * and target tabs, and a smaller master window holds the master tab and a control tab for the
 * block's advanced stimulus trigger. Only the main window is returned; the master window is
 * created through NewWindow with index 1.
 */
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Blocks.ACB
{
    /// <summary>
    /// The main ACB UI.
    /// </summary>
    public class AcbUi : ConsoleUi<ControlBlock>
    {
        public AcbUi(ControlBlock focus) : base(focus) { }

        /// <summary>
        /// The loc file responsible for our strings.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("ACB_UI_ACBUI");

        protected override ConsoleWindow BuildInterface(string suggestedloseName = "")
        {
            // Shared fraction for the main window's left and top edges and the master window's top
            // edge, so both windows line up at the top.
            float Margin = 0.01f;

            ConsoleWindow window = NewWindow(0, _locFile.Get("Window_AcbUi", "ACB UI", true),
                new StandardFractional(Margin, Margin, 0.65f, 0.95f));
            window.DisplayTextPrompt = false;
            window.SetMultipleTabs(new ConditionTab(window, _focus), new TargetTab(window, _focus));

            ConsoleWindow ws = NewWindow(1, _locFile.Get("Window_AcbMaster", "ACB Master"), new StandardFractional(0.7f, Margin, 0.29f, 0.4f));
            ws.DisplayTextPrompt = false;
            ws.SetMultipleTabs(
                new MasterTab(ws, _focus, false),
                new ControlUiTab(ws, _focus.Control, _locFile.Get("Tab_StimTrigger", "Adv. Stim Trigger")));
            return window;
        }
    }
}
