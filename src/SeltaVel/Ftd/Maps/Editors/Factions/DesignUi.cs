/*
 * Hosts the design editor in a console window. The static constructor loads the localisation file
 * once. BuildInterface makes a large centred window holding a single DesignTab bound to the edited
 * DesignEditor. Each active update then checks that editor and closes the GUI once it reports
 * DoneWith.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ftd.Maps.Editors.Factions
{
    /// <summary>
    ///     The UI for design editing
    /// </summary>
    public class DesignUi : ConsoleUi<DesignEditor>
    {
        public static ILocFile _locFile;

        static DesignUi()
        {
            _locFile = Loc.GetFile("Maps_DesignEditorUI");
        }

        public DesignUi(DesignEditor focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Design editor"), WindowSizing.GetCentralLarge());
            // The text prompt and the store-for-later button are switched off, so the window shows
            // only the tab.
            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;
            window.SetMultipleTabs(new DesignTab(window, _focus));
            return window;
        }

        public override void UpdateWhenActive(ITimeStep t)
        {
            base.UpdateWhenActive(t);
            // The base update runs first, and the close check then follows it on every active
            // update.
            if (_focus.DoneWith) DeactivateGui(GuiDeactivateType.Standard);
        }
    }
}
