/*
 * Opens the blueprint workshop console window for a BlueprintConsume. The window takes its title
 * from the localisation file and its size from WindowSizing. It hides the text prompt and the
 * store-for-later button, and its only content is one ConsumeTab over the same focus.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume
{
    public class ConsumeSelectorUi : ConsoleUi<BlueprintConsume>
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Vehicles_ConsumeSelectorUI");

        public ConsumeSelectorUi(BlueprintConsume workshop) : base(workshop) { }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Blueprint workshop"), WindowSizing.GetLhs());
            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;

            window.SetMultipleTabs(new ConsumeTab(window, _focus));

            return window;
        }
    }

}
