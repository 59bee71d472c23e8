/*
 * Defines the "Edit existing" tab, with a tooltip and a "Creations" header, wrapped around a
 * ListBase list. Its localisation file is fetched once in the static constructor and shared by all
 * instances. Whenever the tab rises out of the stack, it asks the focused list to request its
 * content again.
 */
using SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Manage
{
    public class ManageTab : ListBaseTab
    {
        public static ILocFile _locFile;

        static ManageTab()
        {
            _locFile = Loc.GetFile("Modding_Vehicles_ManageTab");
        }

        public ManageTab(ConsoleWindow window, ListBase focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Section_EditExisting", "Edit existing", true),
                new ToolTip(_locFile.Get("Section_EditExisting_Tip", "Edit items you've already uploaded", true), 200));
        }

        protected override string HeaderName => _locFile.Get("Header_Creations", "Creations", true);

        public override void OnRisenOutOfStack()
        {
            _focus.MakeRequest();
        }
    }
}
