/*
 * Opens the wiki as two windows. The browser window's tab starts on the first page, and a narrower
 * entry-points window to its right receives the browser window and the wiki.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using Localisation.Runtime.FileManagers.Files;
    using Localisation;
    using Ui.Consoles;

    public class WikiUi : ConsoleUi<Wiki>
	{
        public static ILocFile _locFile;

        static WikiUi()
        {
            _locFile = Loc.GetFile("Wiki_WikiUI");
        }

		public WikiUi(Wiki wiki) : base(wiki)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
            var window = NewWindow(0, _locFile.Get("WindowTitle_Browser", "Browser Window"), new ScaledRectangle(10, 10, 800, 760));

            // Pages[0] requires at least one page, so an empty wiki throws here.
            window.SetMultipleTabs(new WikiTab(window, _focus.Pages[0]));
            window.DisplayTextPrompt = false;

            // An x of 850 leaves a 40-unit gap after the browser window, which spans 10 to 810.
            var entryWindow = NewWindow(1, _locFile.Get("WindowTitle_Entry", "Entry points"), new ScaledRectangle(850, 10, 300, 760));

            entryWindow.SetMultipleTabs(new EntryTab(entryWindow, window, _focus));
            entryWindow.DisplayTextPrompt = false;

            // Only the browser window is returned.
            return window;
		}
	}
}
