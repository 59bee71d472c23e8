/*
 * Opens the upload configuration window for a BlueprintUpload. BuildInterface creates a window
 * sized by WindowSizing.GetRhs, turns off the text prompt and the store-for-later button, and
 * gives it a single BlueprintUploadTab that shares the same focus object.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New.Specific
{
    public class BlueprintUploadUi : ConsoleUi<BlueprintUpload>
    {
        public static ILocFile _locFile;

        static BlueprintUploadUi()
        {
            _locFile = Loc.GetFile("Modding_Vehicles_BlueprintUploadUI");
        }

        public BlueprintUploadUi(BlueprintUpload focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The title fills {0} with WorkshopSubmission.File.Name, so File must be set before
            // the window is built.
            var consoleWindow = NewWindow(0, _locFile.Format("WindowTitle", "Configure upload of {0}", _focus.WorkshopSubmission.File.Name), WindowSizing.GetRhs());
            consoleWindow.DisplayTextPrompt = false;
            consoleWindow.DisplayStoreForLaterButton = false;

            consoleWindow.SetMultipleTabs(new BlueprintUploadTab(consoleWindow, _focus));

            return consoleWindow;
        }
    }
}
