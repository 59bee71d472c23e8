/*
 * Lists each wiki Page flagged as an entry point as a button. Clicking one makes the WikiTab shown
 * in the other window navigate there. The button order follows _focus.Pages, and all buttons share
 * one segment.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Id;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    public class EntryTab : SuperScreen<global::SeltaVel.Ftd.LearningMaterial.Wiki.Wiki>
    {
        /// <summary>
        /// The browser window passed in as otherWindow. Its Screen is read and cast to WikiTab at
        /// click time, not when this tab is built.
        /// </summary>
        ConsoleWindow windowBrowser;
	    public EntryTab(ConsoleWindow window,ConsoleWindow otherWindow,global::SeltaVel.Ftd.LearningMaterial.Wiki.Wiki focus) : base(window,focus)
		{
		    windowBrowser = otherWindow;
	    }

        public override void Build()
        {
            ScreenSegmentStandard segment = CreateStandardSegment();

            foreach (Page page in _focus.Pages.Where( t => t.EntryPoint))
            {
                // Every button shares the same localised tooltip, and only its label is the page
                // name.
                segment.AddInterpretter(SubjectiveButton<Page>.Quick(page, page.Name,
                    new ToolTip(_locFile.Get("Button_JumpToPage_Tip", "Jump to this page"), 200),
                    I => (windowBrowser.Screen as WikiTab).LinkTo(I)));
            }
        }

        /// <summary>
        /// Loaded once by the static constructor.
        /// </summary>
        public static ILocFile _locFile;

        static EntryTab()
        {
            _locFile = Loc.GetFile("Wiki_EntryTab");
        }
    }
}
