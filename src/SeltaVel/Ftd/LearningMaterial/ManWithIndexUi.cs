/*
 * Builds a two-window manual: a narrow index listing every help page grouped by category, and a
 * large window whose ManTab shows the chosen page. ManSubject links them, forwarding index clicks
 * to the ManTabSubject created on each build and stamping GameTime on every click. It also opens
 * the options menu at a key-mapping screen. Building selects the first listed page so the main
 * window isn't empty, and deactivation logs the time the UI was open.
 */
using System;
using System.Linq;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Id;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Examples;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Examples.OptionsMenu;

namespace SeltaVel.Ftd.LearningMaterial
{
    public class ManSubject
    {
        public ManWithIndexUi Ui { get; set; }

        public ManTabSubject TabSubject { get; set; }

        /// <summary>
        /// Restamped on every PageSelected call, even when TabSubject ignores the call because that
        /// page is already selected.
        /// </summary>
        public GameTime PageChangeTime = new GameTime();

        public void PageSelected(HelpPageDefinition helpPageDefinition)
        {
            PageChangeTime.Now();
            TabSubject.PageSelected(helpPageDefinition);
        }

        public void PageSelected(ComponentId helpPageDefinition)
        {
            PageChangeTime.Now();
            TabSubject.PageSelected(helpPageDefinition);

        }

        /// <summary>
        /// Compares by reference. This drives each index toggle's ticked state.
        /// </summary>
        public bool IsPageSelected(HelpPageDefinition helpPageDefinition)
        {
            return TabSubject.SelectedTab == helpPageDefinition;
        }

        /// <summary>
        /// Builds a fresh options menu UI on every call, activates it, then selects the
        /// KeyMappingUi&lt;KeyInputsFtd&gt; screen in its first window.
        /// </summary>
        public void ViewKeybindings()
        {
            var ui = new FtdOptionsMenuUi(new OptionsMenu());
            ui.ActivateGui();
            ui.Windows[0].SelectMatchingScreen( t =>
            {
                if (t is SeltaVel.Ui.Consoles.Examples.KeyMappingUi<KeyInputsFtd>)
                    return true;
                return false;
            });
        }

        /// <summary>
        /// Same as ViewKeybindings, but selects the screen for KeyInputsForVehicles.
        /// </summary>
        public void ViewKeybindingsForVehicles()
        {
            var ui = new FtdOptionsMenuUi(new OptionsMenu());
            ui.ActivateGui();
            ui.Windows[0].SelectMatchingScreen(t =>
            {
                if (t is SeltaVel.Ui.Consoles.Examples.KeyMappingUi<KeyInputsForVehicles>)
                    return true;
                return false;
            });
        }
    }

    public class ManWithIndexUi : ConsoleUi<ManSubject>
    {
        public ManWithIndexUi(ManSubject focus) : base(focus)
        {
            // The back-reference lets ManSubject reach this UI.
            focus.Ui = (this);
        }

        public ManSubject Subject => _focus;

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // NewWindow for slot 0 runs on every build, while slot 1 below is created only once.
            var subWindow = NewWindow(0, _locFile.Get("WindowTitle", "Index"),
                new ScaledRectangle(10f, 10f, 200f, 760f));
            subWindow.DisplayTextPrompt = false;
            subWindow.DisplayStoreForLaterButton = true;


            var pages = Configured.i.HelpPages.Components;
            // Categories are deduplicated and sorted with the default string order, so the empty
            // category, shown as "Uncategorized", comes first.
            var categories = pages.Select(t => t.Category).Distinct().ToList();
            categories.Sort();

            var firstPage = (HelpPageDefinition)null;

            foreach (var category in categories.ToList())
            {
                if (category != "")
                {
                    subWindow.Screen.CreateHeader(category);
                }
                else
                {
                    subWindow.Screen.CreateHeader(_locFile.Get("Header_Uncategorized", "Uncategorized"));
                }

                
                var segment = subWindow.Screen.CreateStandardSegment();

                // Within a category, pages are sorted by their ComponentId name.
                var pagesInCategory = pages.Where(t => t.Category == category).ToList();
                pagesInCategory.Sort((x, y) => x.ComponentId.Name.CompareTo(y.ComponentId.Name));

                foreach (var page in pagesInCategory)
                {
                    // firstPage ends up as the name-first page of the first category. For example,
                    // with categories "" and "Basics" it is the first-named uncategorized page.
                    if (firstPage == null)
                        firstPage = page;

                    // A click always selects the page, whatever toggle value b is passed. The
                    // ticked state comes from IsPageSelected.
                    segment.AddInterpretter(
                        SubjectiveToggle<HelpPageDefinition>.Quick(page, page.ComponentId.Name, new ToolTip(page.Description.ToString(), 200),
                            (I, b) => _focus.PageSelected(I), I => _focus.IsPageSelected(I)));
                }

                // Only the category named exactly "Controls" gets the two keybinding shortcuts.
                // Their state getter always returns false, so they never stay ticked.
                if (category == "Controls")
                {
                    segment.AddInterpretter(
                        SubjectiveToggle<ManSubject>.Quick(_focus, _locFile.Get("Toggle_ViewGeneralKeybindings", "<i>-View general keybindings-</i>"),
                            new ToolTip(_locFile.Get("Toggle_ViewGeneralKeybindings_Tip", "Open the options menu to and view the keybindings"), 200),
                            (I, b) => _focus.ViewKeybindings(), I => false));

                    segment.AddInterpretter(
                        SubjectiveToggle<ManSubject>.Quick(_focus, _locFile.Get("Toggle_ViewVehicleKeybindings", "<i>-View vehicle keybindings-</i>"),
                            new ToolTip(_locFile.Get("Toggle_ViewVehicleKeybindings_Tip", "Open the options menu to and view the keybindings"), 200),
                            (I, b) => _focus.ViewKeybindingsForVehicles(), I => false));
                }
            }

            if( _mainWindow == null)
                _mainWindow = NewWindow(1, _locFile.Get("Window_PickASubject", "Pick a subject..."),
                new ScaledRectangle(300f, 10f, 970f, 760f));
            
            _mainWindow.DisplayTextPrompt = false;
            _mainWindow.DisplayStoreForLaterButton = true;

            // A new ManTabSubject on each build starts with no selection, NotInUse and an empty
            // AllGifs.
            _focus.TabSubject = new ManTabSubject();

            _mainWindow.SetMultipleTabs(
                new ManTab(_mainWindow, _focus.TabSubject));

            // Runs after the ManTab constructor has set TabSubject.Tab, so this selection rebuilds
            // the tab.
            if (firstPage != null)
                Subject.PageSelected(firstPage);

            return _mainWindow;
        }
        
        ConsoleWindow _mainWindow;

        public override void LateUpdateWhenActive()
        {
            // Keeps the main window's title in step with the selected page.
            if (_focus.TabSubject.SelectedTab != null)
                _mainWindow.Name = _focus.TabSubject.SelectedTab.ComponentId.Name;
        }

        public static ILocFile _locFile;

        static ManWithIndexUi()
        {
            _locFile = Loc.GetFile("Manual_WithIndexUI");
        }

        /// <summary>
        /// Reset in OnActivateGui and read in OnDeactivateGui.
        /// </summary>
        private RealTime _realTime = new RealTime();

        public override void OnActivateGui()
        {
            _realTime.Now();
            base.OnActivateGui();
        }

        public override void OnDeactivateGui()
        {
            // Logs the seconds since activation, bucketed by ManualTimerRound.
            A.LogCustomEventWithData(EventName._manual_page_time, "time", ManualTimerRound.Round(_realTime.Since));
        }
        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.ApplyBlur = true; 
        }


    }
}
