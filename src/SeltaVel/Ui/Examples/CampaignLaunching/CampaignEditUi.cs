/*
 * Opens the campaign launching window for a CampaignEdit: one centred window, with its text prompt
 * turned off, holding a single CampaignEditPanel screen.
 */
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Examples.CampaignLaunching
{
    internal class CampaignEditUi : ConsoleUi<CampaignEdit>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static CampaignEditUi()
        {
            CampaignEditUi._locFile = Localisation.Loc.GetFile("Campaign_Launching_CampaignEditUI");
        }
        public CampaignEditUi(CampaignEdit focus) : base(focus)
        {
        }
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow consoleWindow = base.NewWindow(0, CampaignEditUi._locFile.Get("WindowTitle", "Campaign launching options"), WindowSizing.GetSizeCentral(0.6f, 0.8f));
            consoleWindow.DisplayTextPrompt = false;
            // AllScreens is cleared first so the panel is the only screen. Screen is assigned only
            // after the add, because it reads AllScreens[0].
            consoleWindow.AllScreens.Clear();
            consoleWindow.AllScreens.Add(new CampaignEditPanel(consoleWindow, this._focus));
            consoleWindow.Screen = consoleWindow.AllScreens[0];
            return consoleWindow;
        }
    }
}
