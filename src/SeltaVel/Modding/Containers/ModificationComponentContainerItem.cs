/*
 * Holds the mod's item (block) definitions, which are stored as ".item" files in an "Items"
 * directory, flushed in the Secondary run. FindAllItemsCorrespondingToClassName looks up items by
 * their code class name. Flush marks each item that another item points at as its variant parent.
 * DuplicateAndChange clones an existing item using an ItemDuplicateAndChangeDefinition, scales and
 * overrides its fields, and adds the clone. Other containers fetch this one by type and call
 * DuplicateAndChange and Replace on it while replacements run.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Modding.Editors.WindowContent;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;

using static UnityEngine.Mathf;
using Content = SeltaVel.Ui.Consoles.Content;

namespace SeltaVel.Modding.Containers
{
    public class ModificationComponentContainerItem : AbstractContainer<ItemDefinition>
    {
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static ModificationComponentContainerItem()
        {
            _locFile = Localisation.Loc.GetFile("Modding_Containers_Item");
        }

        /// <summary>
        /// A single list is reused by every lookup, so each call clears and refills the same
        /// instance.
        /// </summary>
        private readonly List<ItemDefinition> m_AllCorrespondingItems = new List<ItemDefinition>();

        public ModificationComponentContainerItem(string directoryWithTrailingSlash) : base(directoryWithTrailingSlash)
        {
            Core.Timing.GameEvents.Callbacks.DispatchToMainThread(new UiCallback {_this = this});
        }

        /// <summary>
        /// The returned list is the shared field, so a later call empties and overwrites the result
        /// a caller is still holding.
        /// </summary>
        public List<ItemDefinition> FindAllItemsCorrespondingToClassName(string ClassName)
        {
            m_AllCorrespondingItems.Clear();
            // Items with no Code are skipped, and names are compared after ToLower, so "Cannon"
            // matches "cannon".
            foreach (var item in Components)
                if (!(item is null) && !(item.Code is null))
                    if (item.Code.ClassName.ToLower() == ClassName.ToLower())
                        m_AllCorrespondingItems.Add(item);

            return m_AllCorrespondingItems;
        }

        protected override string DirName => "Items";
        protected override string FileExtension => ".item";

        /// <summary>
        /// Items flush in the Secondary run.
        /// </summary>
        public override FlushingRun FlushingRun => FlushingRun.Secondary;

        public override IModComponent AddNew()
        {
            var n = new ItemDefinition {ModDirectoryWithSlash = ModDirectoryWithSlash};
            AddComponent(n);
            return n;
        }

        public override void Flush()
        {
            base.Flush();
            // Compares each item against all the others, so the cost grows with the square of the
            // item count.
            foreach (var sourceItem in Components)
                if (Components.Any(t => t.InventoryTabOrVariantId.Reference.Guid == sourceItem.ComponentId.Guid &&
                                        sourceItem.DisplayOnInventory))
                    sourceItem.HasVariants = true;
                else
                    sourceItem.HasVariants = false;
        }

        public bool DuplicateAndChange(ItemDuplicateAndChangeDefinition DC, ConfigurationManagerComponentLinker linker)
        {
            // Returns false when the source id is not in this container, which lets the caller
            // retry once the source exists.
            var block = Find(DC.IdToDuplicate, out var found);
            if (!found)
                return false;

            // Works on a deep copy, so the source item keeps its own values.
            var i = block.FastDeepCopy();
            i.ModDirectoryWithSlash = DC.ModDirectoryWithSlash;
            i.ComponentId = DC.ComponentId;

            i.Description = DC.Description;

            i.ArmourClass *= DC.ArmourScaling;
            // CostWeightHealthScaling multiplies health, weight and cost together; for example,
            // health 100 with HealthScaling 2 and CostWeightHealthScaling 0.5 stays at 100.
            i.Health *= DC.HealthScaling * DC.CostWeightHealthScaling;
            i.Weight *= DC.WeightScaling * DC.CostWeightHealthScaling;
            i.Cost.FactorBy(DC.CostScaling * DC.CostWeightHealthScaling);

            // Size and drag settings are copied only when their change flags are set; otherwise
            // the source's values stay.
            if (DC.change_SizeInfo) i.SizeInfo = DC.SizeInfo;
            if (DC.change_DragSettings) i.DragSettings = DC.DragSettings;

            i.InventoryXPosition = DC.InventoryXPosition;
            i.InventoryYPosition = DC.InventoryYPosition;
            i.InventoryTabOrVariantId.Reference = DC.InventoryTabOrVariantId.Reference;
            i.DisplayOnInventory = DC.DisplayOnInventory;

            // Mesh, material and mirror replacement references are overwritten only when the
            // definition holds a valid reference, so the clone keeps the source's visuals by
            // default.
            if (DC.MeshReference.IsValidReference)
                i.MeshReference = DC.MeshReference;

            if (DC.MaterialReference.IsValidReference)
                i.MaterialReference = DC.MaterialReference;

            if (DC.MirrorLaterialFlipReplacementReference.IsValidReference)
                i.MirrorLaterialFlipReplacementReference = DC.MirrorLaterialFlipReplacementReference;

            if (DC.MirrorVerticalFlipReplacementReference.IsValidReference)
                i.MirrorVerticalFlipReplacementReference = DC.MirrorVerticalFlipReplacementReference;

            i.InventoryNameOverride = DC.InventoryNameOverride;
            i.InventoryCategoryNameOverride = DC.CategoryNameOverride;

            i.DisplayName = DC.DisplayName;

            // Always cleared on the clone, whatever the source item had.
            i.ExtraSettings.LocalRotationToForward = false;

            // Initialised against the linker before it is added, so the clone joins the container
            // already linked.
            i.PostLoadInitiate(linker);

            AddComponent(i);
            return true;
        }

        private class UiCallback : Core.Threading.Callbacks.ICallback
        {
            public ModificationComponentContainerItem _this;

            public void Do()
            {
                _this.UiContent = new Content(_locFile.Get("Content_Items", "Items"),
                    new ToolTip(_locFile.Get("Content_Items_Tip", "Define items (blocks) for the game."), 200));
            }
        }
    }
}
