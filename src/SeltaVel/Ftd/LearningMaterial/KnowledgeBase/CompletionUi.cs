/*
 * Shows a small centred dialog around a CompletionStub that asks the player to confirm they have
 * finished a video. Each button writes a KnowledgeGuideState into the stub and then closes the
 * dialog, so the caller learns the outcome by reading CurrentState afterwards. The finish button
 * is always shown. The cancel button appears only while the stub is Primed.
 */
namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    using Localisation.Runtime.FileManagers.Files;
    using Localisation;
    using Ui.Consoles;
    using Ui.Consoles.Getters;
    using Ui.Consoles.Interpretters;
    using Ui.Consoles.Interpretters.Subjective.Buttons;
    using Ui.Consoles.Segments;
    using Ui.Consoles.Styles;
    using Ui.Tips;

    public class CompletionUi : ConsoleUi<CompletionStub>
    {
        /// <summary>
        /// Loaded once by the static constructor. Every label below is fetched from it by key, with
        /// its English text passed alongside.
        /// </summary>
        public static ILocFile _locFile;

        static CompletionUi()
        {
            _locFile = Loc.GetFile("KnowledgeBase_CompletionUI");
        }

        public CompletionUi(CompletionStub focus) : base(focus)
        {
        }

        public override void OnActivateGui()
        {
            base.OnActivateGui();
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Let me know when you're finished watching"), WindowSizing.GetCentralSmall());
            window.DisplayCloseButton = true;
            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;

            // Empty space here and after the second row pads the two button rows.
            window.Screen.CreateSpace();

            var s1 = window.Screen.CreateStandardHorizontalSegment();
            var r1 = s1.AddInterpretter(SubjectiveButton<CompletionStub>.Quick(_focus, _locFile.Get("Button_FinishedWatching", "I'm finished watching the video"), new ToolTip(_locFile.Get("Button_FinishedWatching_Tip", "Click here when you're done watching, it'll progress you on to the next tutorial."), 200f), (I) =>
            {
                // The state is written before DeactivateGui, so it is already set when the dialog
                // closes.
                I.CurrentState = KnowledgeGuideState.Done;
                DeactivateGui();
            }));

            var s = window.Screen.CreateStandardHorizontalSegment();
            // A zero-width Blank sits before the cancel button in its row.
            s.AddInterpretter(new Blank(0.0f));
            var r = s.AddInterpretter(SubjectiveButton<CompletionStub>.Quick(_focus, _locFile.Get("Button_MaybeLater", "<i>...maybe later</i>"), new ToolTip(_locFile.Get("Button_MaybeLater_Tip", "Click here cancel the tutorial content and return to the menu."), 200f), (I) =>
            {
                I.CurrentState = KnowledgeGuideState.Tired;
                DeactivateGui();
            }));
            // This is checked when the button is displayed, so the cancel button vanishes once the
            // state leaves Primed, for example after Done is set.
            r.SetConditionalDisplayFunction(() => _focus.CurrentState == KnowledgeGuideState.Primed);
            r.Style = M.m<CompletionStub>(ConsoleStyles.Instance.Styles.Display.DisplayText);

            window.Screen.CreateSpace();

            return window;
        }
    }
}
