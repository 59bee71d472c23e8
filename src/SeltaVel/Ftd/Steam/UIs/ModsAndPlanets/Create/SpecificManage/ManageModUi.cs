/*
 * Opens the manage-mod console window for a ManageModSubject in the right-hand window area, with
 * the text prompt and the store-for-later button hidden. The window holds one ManageModTab that
 * shares this window and subject, which lets the tab's delete callback close the window.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create.SpecificManage
{
    public class ManageModUi : ConsoleUi<ManageModSubject>
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Create_ManageModUI");

        public ManageModUi(ManageModSubject focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Manage mod", true), WindowSizing.GetRhs());
            consoleWindow.DisplayTextPrompt = false;
            consoleWindow.DisplayStoreForLaterButton = false;
            var screens = new SuperScreen[] {new ManageModTab(consoleWindow, _focus)};
            consoleWindow.SetMultipleTabs(screens);
            return consoleWindow;
        }
    }
}
