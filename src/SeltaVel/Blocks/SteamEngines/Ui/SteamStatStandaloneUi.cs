/*
 * Console UI for one SteamStats focus. The static constructor loads its localisation file, and
 * SetGuiSettings turns on QGui after applying the base settings. BuildInterface creates one titled
 * window and fills it with the shared steam tabs for the focus.
 */
using SeltaVel.Ui.Consoles;
namespace SeltaVel.Blocks.SteamEngines.Ui
{
    using Localisation;
    using Localisation.Runtime.FileManagers.Files;
    using Modding;

    public class SteamStatStandaloneUi : ConsoleUi<SteamStats>
    {
        public static ILocFile _locFile;
        static SteamStatStandaloneUi()
        {
            _locFile = Loc.GetFile("Steam_StatStandaloneUI");
        }

        public SteamStatStandaloneUi(SteamStats focus) : base(focus) { }

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.QGui = true;
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow window = NewWindow(0, _locFile.Get("WindowTitle", "Steam stat overview"), WindowSizing.GetLhs());
            // The tabs are added before the window is returned, so the caller receives it already
            // populated.
            SteamCommonUi.AddSteamTabs(window, _focus);
            return window;
        }
    }
}
