/*
 * Holds the mod's inventory tab definitions, which are stored as ".inventorytab" files in an
 * "Inventory Tabs" directory. Construction queues the UI content to be built on the main thread.
 * AddNew registers new tabs in this mod's directory. Flush runs the base flush and then sorts the
 * components by DesiredOrder, so later readers see the tabs in their intended order.
 */
using SeltaVel.Core.Help;
using SeltaVel.Modding.Editors.WindowContent;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using Content = SeltaVel.Ui.Consoles.Content;

namespace SeltaVel.Modding.Containers
{
    public class ModificationComponentContainerInventoryTab : AbstractContainer<InventoryTabDefinition>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ModificationComponentContainerInventoryTab()
        {
            _locFile = Localisation.Loc.GetFile("Modding_Containers_InventoryTab");
        }

        public ModificationComponentContainerInventoryTab(string directoryWithTrailingSlash) : base(
            directoryWithTrailingSlash)
        {
            // UiContent is assigned on the main thread by UiCallback.Do.
            Core.Timing.GameEvents.Callbacks.DispatchToMainThread(new UiCallback {_this = this});
        }

        protected override string DirName => "Inventory Tabs";
        protected override string FileExtension => ".inventorytab";

        public override IModComponent AddNew()
        {
            var n = new InventoryTabDefinition {ModDirectoryWithSlash = ModDirectoryWithSlash};
            AddComponent(n);
            return n;
        }

        public override void Flush()
        {
            // The base flush runs first, so the sort applies to whatever set the base flush leaves
            // in Components.
            base.Flush();
            // Ascending order: tabs with DesiredOrder 1, 5, 3 end up as 1, 3, 5.
            Components.Sort((x, y) => x.DesiredOrder.CompareTo(y.DesiredOrder));
        }

        private class UiCallback : Core.Threading.Callbacks.ICallback
        {
            public ModificationComponentContainerInventoryTab _this;

            public void Do()
            {
                // The tooltip width is 200, the same as the other containers.
                _this.UiContent = new Content(_locFile.Get("Content_InventoryTabs", "Inventory Tabs"),
                    new ToolTip(_locFile.Get("Content_InventoryTabs_Tip", "Define inventory tabs to place your blocks in."),
                        200));
            }
        }
    }
}
