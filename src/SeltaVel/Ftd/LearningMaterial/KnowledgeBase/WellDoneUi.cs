/*
 * Builds a "Well done" window with an icon whose tooltip congratulates the player on finishing a
 * segment, one card for each segment in the focus's NextOptions, and a "maybe later" button. It
 * matches TutorialQuitUi except for the title, icon, tooltip and window proportions, and it has no
 * message row. Choosing a card passes that segment to the ProgressionOptions focus's Confirmed and
 * then deactivates the window; the maybe-later button only deactivates it.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Screens;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.KnowledgeBase
{

    public class WellDoneUi : ConsoleUi<ProgressionOptions>
    {
        public WellDoneUi(ProgressionOptions focus) : base(focus)
        {
        }

        static WellDoneUi()
        {
            // Both statics are shared by every instance and are set once, before the first window
            // is built.
            WellDoneUi._wellDone = new TexLoader("R_Icons/WellDone");
            WellDoneUi._locFile = Loc.GetFile("KnowledgeBase_WellDoneUI");
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = base.NewWindow(0, WellDoneUi._locFile.Get("WindowTitle", "Well done!", true), new CentralRectangle(0.4f, 0.5f));
            consoleWindow.DisplayTextPrompt = false;
            consoleWindow.DisplayStoreForLaterButton = false;
            consoleWindow.DisplayCloseButton = true;
            ScreenSegmentStandardHorizontal iconSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
            // Uses the same sizing rule as the quit window, a quarter of the screen height, so a
            // 720 px screen gives a 180 px square icon.
            int iconSize = (int)((float)UnityEngine.Screen.height*0.25f);
            iconSegment.AddInterpretter<TextureDisplay>(new TextureDisplay(M.m(WellDoneUi._wellDone.Get()), iconSize, iconSize, M.m(new ToolTip(WellDoneUi._locFile.Get("Display_WellDone", "Well done, you've completed a tutorial segment and earned some experience points", true), 200f))));
            iconSegment.SqueezeSides = true;
            ScreenSegmentStandardHorizontal cardSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
            cardSegment.SqueezeSides = true;
            // Adds one card per option; with no options, the row stays empty.
            foreach (KnowledgeSegment seg in base._focus.NextOptions)
            {
                cardSegment.AddInterpretter<KnowledgeCard>(new KnowledgeCard(seg, delegate(KnowledgeSegment k)
                {
                    // The focus is told about the choice before the window closes.
                    base._focus.Confirmed(k);
                    this.DeactivateGui(0);
                }, true));
            }
            ScreenSegmentStandardHorizontal returnSegment = consoleWindow.Screen.CreateStandardHorizontalSegment();
            returnSegment.AddInterpretter<Blank>(new Blank(0f));
            Button button = returnSegment.AddInterpretter<Button>(Button.Quick(WellDoneUi._locFile.Get("Button_MaybeLater", "...maybe later", true), new ToolTip(WellDoneUi._locFile.Get("Button_MaybeLater_Tip", "Cancel tutorial content and return to game", true), 200f), delegate
            {
                this.DeactivateGui(0);
            }));
            // Replaces the button's style with the display-text style.
            button.Style = M.m(ConsoleStyles.Instance.Styles.Display.DisplayText);
            return consoleWindow;
        }

        public static ILocFile _locFile;

        public static TexLoader _wellDone;
    }
}
