/*
 * Holds prefab block definitions, which are stored as ".prefabblock" files in a "Prefab Blocks"
 * directory. The container may flush in parallel with displays. Flush is timed by the modding
 * profiler, runs the base flush and then recomputes HasVariants for each prefab. UI content is
 * built on the main thread after construction, and AddNew registers new prefabs in this mod's
 * directory.
 */
using System.Linq;
using SeltaVel.Modding.Editors.WindowContent;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using Content = SeltaVel.Ui.Consoles.Content;

namespace SeltaVel.Modding.Containers
{
    public class ModificationComponentContainerPrefab : AbstractContainer<PrefabDefinition>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ModificationComponentContainerPrefab()
        {
            _locFile = Localisation.Loc.GetFile("Modding_Containers_Prefab");
        }

        public ModificationComponentContainerPrefab(string directoryWithTrailingSlash) : base(
            directoryWithTrailingSlash)
        {
            Core.Timing.GameEvents.Callbacks.DispatchToMainThread(new UiCallback {_this = this});
        }

        protected override string DirName => "Prefab Blocks";
        protected override string FileExtension => ".prefabblock";

        public override IModComponent AddNew()
        {
            var n = new PrefabDefinition {ModDirectoryWithSlash = ModDirectoryWithSlash};
            AddComponent(n);
            return n;
        }

        /// <summary>
        /// Allows this container to flush alongside display work, as opposed to strictly one after
        /// the other.
        /// </summary>
        public override FlushParallelism CanFlushParallel =>
            FlushParallelism.ParallelWithDisplays;

        public override void Flush()
        {
            // Start and Finish bracket the whole flush, including the variant scan.
            Profiling.AbstractModule<ModdingProfiler>.Instance.FlushingPrefabs.Start();
            base.Flush();
            // Unlike items, a prefab counts as having variants whenever any prefab references its
            // guid, with no DisplayOnInventory condition; the check is quadratic in the prefab
            // count.
            foreach (var sourceItem in Components)
                if (Components.Any(t => t.InventoryTabOrVariantId.Reference.Guid == sourceItem.ComponentId.Guid))
                    sourceItem.HasVariants = true;
                else
                    sourceItem.HasVariants = false;

            Profiling.AbstractModule<ModdingProfiler>.Instance.FlushingPrefabs.Finish();
        }

        private class UiCallback : Core.Threading.Callbacks.ICallback
        {
            public ModificationComponentContainerPrefab _this;

            public void Do()
            {
                // The tooltip width is 200.
                _this.UiContent = new Content(_locFile.Get("Content_Prefabs", "Prefabs"),
                    new ToolTip(_locFile.Get("Content_Prefabs_Tip", "Define prefabs that are placed in the inventory."),
                        200));
            }
        }
    }
}
