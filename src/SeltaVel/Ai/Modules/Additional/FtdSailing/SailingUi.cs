/*
 * Builds the console window for the sailing module. It shows one text block on sail and spinner
 * placement and two sliders that read and write the lower and upper roll thresholds of the focused
 * module.
 */
namespace SeltaVel.Ai.Modules.Additional.FtdSailing
{
    using SeltaVel.Core;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Simple;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
    using SeltaVel.Ui.Tips;

    public class SailingUi : BaseRoutineUi<AdditionalFtdSailing>
    {
        public static ILocFile _locFile = Loc.GetFile("AI_Modules_Additional_SailingUI");

        public SailingUi(AdditionalFtdSailing focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // Labels are looked up by key in the SailingUI localisation file, with the inline text
            // passed alongside each key.
            var window = base.BuildInterface(_locFile.Get("WindowTitle", "Sailing UI"));
            var screenSegmentStandard = window.Screen.CreateStandardSegment();
            screenSegmentStandard.AddInterpretter(
                StringDisplay.Quick(_locFile.Get("Display_ControlsSailWinches",
                    "Controls sail winches and spin blocks with sails on them. The spin blocks should be placed so that they face towards the front of the vehicle. Trianglular sails should be placed along the forwards/backwards axis whilst square rig sails should be placed along the left/right axis.")));
            // The lower-threshold slider is given 0, 55, 1 and 15, and that last value matches
            // RollThreshold's initial lower value. Reading and writing go straight to the focused
            // module's RollThreshold.Lower.
            screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<AdditionalFtdSailing>.Quick(this._focus, 0f, 55f, 1f,
                15f, M.m<AdditionalFtdSailing>(I => I.RollThreshold.Lower), _locFile.Get("Bar_IgnoreRollsBelow", "Ignore rolls below {0}°"),
                delegate(AdditionalFtdSailing I, float f) { I.RollThreshold.Lower = f; },
                new ToolTip(_locFile.Get("Bar_IgnoreRollsBelow_Tip",
                    "Sails will be totally winched out until the boat rolls this much."), 200f)));
            // The upper-threshold slider is given 5, 60, 1 and 35, with 35 matching the initial
            // upper value, and it writes RollThreshold.Upper.
            screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<AdditionalFtdSailing>.Quick(this._focus, 5f, 60f,
                1f, 35f, M.m<AdditionalFtdSailing>(I => I.RollThreshold.Upper), _locFile.Get("Bar_AvoidRollsAbove", "Avoid rolls above {0}°"),
                delegate(AdditionalFtdSailing I, float f) { I.RollThreshold.Upper = f; },
                new ToolTip(_locFile.Get("Bar_AvoidRollsAbove_Tip",
                    "When the boat rolls this much the sails will be completely winched in."), 200f)));
            return window;
        }
    }
}
