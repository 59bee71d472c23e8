/*
 * Shows a centred window that recommends tutorials before the player moves on to the content the
 * Essentials focus names. It holds one KnowledgeCard per focus segment, with a hotlink-styled skip
 * button below them. Clicking a card closes the window, then hands that segment to the focus's
 * Confirmed. The skip button tells the focus the player wants to skip, then closes the window.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{
    public class EssentialsCoveredUi : ConsoleUi<Essentials>
    {
        /// <summary>
        /// Localisation file for this window. Each Get or Format call gives a key plus the English
        /// text that goes with it, and Format fills {0} with the name of the content the player is
        /// heading to.
        /// </summary>
        public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("KnowledgeBase_EssentialsCoveredUI");

        /// <summary>
        /// Runs the same two steps as the skip button's handler, in the same order: first notify
        /// the focus, then close the window cleanly.
        /// </summary>
        private void cov(Essentials I)
        {
            I.PlayerWantsToSkip();
            base.DeactivateGui(GuiDeactivateType.Clean);
        }

        public EssentialsCoveredUi(Essentials focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = base.NewWindow(0, _locFile.Get("WindowTitle", "Suggested tutorials"), WindowSizing.GetCentralLarge());

            // Turns off the console's text prompt and its store-for-later button, so neither
            // appears in this window.
            window.DisplayTextPrompt              = false;
            window.DisplayStoreForLaterButton     = false;

            var segment = window.Screen.CreateStandardSegment(InsertPosition.Anywhere);

            segment.SpaceBelow = 20f;

            var introText = segment.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_FairlyComplexGameMechanics", "FTD has some fairly complex game mechanics. Before embarking on {0} we strongly recommend you complete the following tutorials.", _focus.NameOfContentWeAreGoingTo)));
            introText.WrapText = true;

            var tableSegment = window.Screen.CreateTableSegment(3, 4);

            tableSegment.SqueezeTable  = true;
            tableSegment.SpaceAbove = 40f;

            // Adds one card per segment, in the order Segments yields them, and each card calls
            // OnClick with its own segment on a left click. An empty Segments gives an empty
            // table, but the intro text and skip button still show.
            foreach (var knowledgeSegment in _focus.Segments)
            {
                tableSegment.AddInterpretter(new KnowledgeCard(knowledgeSegment, OnClick));
            }

            window.Screen.CreateSpace(0);

            var horiz = window.Screen.CreateStandardHorizontalSegment();
          
            horiz.SpaceBelow = 40f;
            // A Blank takes the first slot of this row, ahead of the skip button.
            horiz.AddInterpretter(new Blank());

            // The lambda's argument is _focus, as passed to Quick.
            var button = horiz.AddInterpretter(SubjectiveButton<Essentials>.Quick(_focus, _locFile.Format("Button_IllBeOkay", "... I'll be OK, take me to the {0}", _focus.NameOfContentWeAreGoingTo), new ToolTip(_locFile.Format("Button_IllBeOkay_Tip","Skip the tutorials you've been recommended and head straight for the {0}", _focus.NameOfContentWeAreGoingTo), 200f), I =>
            {
                I.PlayerWantsToSkip();
                base.DeactivateGui(GuiDeactivateType.Clean);
            }));

            button.Style = M.m<Essentials>(ConsoleStyles.Instance.Styles.Display.Hotlink);

            return window;
        }

        private void OnClick(KnowledgeSegment obj)
        {
            // The window is closed before Confirmed receives the chosen segment.
            base.DeactivateGui(GuiDeactivateType.Clean);

            _focus.Confirmed(obj);
        }
    }
}
