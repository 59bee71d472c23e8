/*
 * Tab for the subscription list. ListBaseTab handles the listing, and this class only supplies a
 * header from its localisation file, with "Subscriptions" as the default text.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection
{
    public class ConsumeTab : ListBaseTab
    {
        public static ILocFile _locFile;

        static ConsumeTab()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Vehicles_ConsumeTab");
        }

        public ConsumeTab(ConsoleWindow window, BlueprintConsume focus) : base(window, focus) { }
        protected override string HeaderName => _locFile.Get("Header_Subscriptions", "Subscriptions");
    }
}
