/*
 * Holds item replacement definitions, which are stored as ".itemreplace" files in an "Item
 * Replacements" directory. Each definition names the guid of an item to replace and the guid of
 * its replacement. In RunReplacements the item container, fetched by type, applies each pair
 * through its Replace method, and any item Replace returns is hidden from the inventory. UI
 * content is built on the main thread after construction.
 */
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Modding.Editors.WindowContent;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using Content = SeltaVel.Ui.Consoles.Content;

namespace SeltaVel.Modding.Containers
{
    public class ModificationComponentContainerItemReplace : AbstractContainer<ItemReplaceDefinition>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ModificationComponentContainerItemReplace()
        {
            _locFile = Localisation.Loc.GetFile("Modding_Containers_ItemReplace");
        }

        public ModificationComponentContainerItemReplace(string directoryWithTrailingSlash) : base(
            directoryWithTrailingSlash)
        {
            // UiContent becomes available once UiCallback.Do has run on the main thread.
            Core.Timing.GameEvents.Callbacks.DispatchToMainThread(new UiCallback {_this = this});
        }

        protected override string DirName => "Item Replacements";
        protected override string FileExtension => ".itemreplace";

        public override IModComponent AddNew()
        {
            // The new replacement belongs to this container's mod directory.
            var n = new ItemReplaceDefinition {ModDirectoryWithSlash = ModDirectoryWithSlash};
            AddComponent(n);
            return n;
        }

        public override void RunReplacements(IDictionaryOfTypedTypes<IComponentContainer> types,
            ConfigurationManagerComponentLinker linker)
        {
            // Replace is called on the item container, so items must already be loaded there
            // before this runs.
            var items = types.Get<ModificationComponentContainerItem>();
            foreach (var item in Components)
            {
                // for some items they're jsut not available in a mod such as the altitude sign
                // so we need to tolerate that
                var ID = items.Replace(linker, item.GuidToReplace.Reference.Guid, item.GuidToReplaceWith.Reference.Guid);
                // A null result means nothing was replaced and is skipped; otherwise the returned
                // definition no longer shows on the inventory.
                if (ID != null)
                    ID.DisplayOnInventory = false;
            }
        }

        private class UiCallback : Core.Threading.Callbacks.ICallback
        {
            public ModificationComponentContainerItemReplace _this;

            public void Do()
            {
                // The tooltip width is 200.
                _this.UiContent = new Content(_locFile.Get("Content_ItemReplacements", "Item replacements"),
                    new ToolTip(
                        _locFile.Get("Content_ItemReplacements_Tip",
                            "View all of the item replacements. Item replacements allow you to redirect one or more blocks to one or more replacements. A practical use case would be replacing all missile components with wood blocks."),
                        200));
            }
        }
    }
}
