/*
 * Builds the path a player follows through the inventory to find an item: the tab and any parent
 * block categories above it. InventoryHelper follows the item's InventoryTabOrVariantId upward
 * through items until it reaches a tab, and caches one InventoryHierarchy per item. Because each
 * step is inserted at the front, Steps runs from the outermost tab down to the item's own
 * category. InventoryHierarchy.Process turns that list into a localised sentence joined by "then"
 * and flags the step the player should pick next.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SeltaVel.Core.Id;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public class InventoryHierarchy
    {
        public List<HierarchyStep?> Steps { get; set; } = new List<HierarchyStep?>();

        public static ILocFile _locFile;

        static InventoryHierarchy()
        {
            _locFile = Loc.GetFile("Tutorial_InventoryHierarchy");
        }

        /// <summary>
        /// Prepends, so the last step added during the upward walk ends up first.
        /// </summary>
        public void Add(HierarchyStep? step)
        {
            Steps.Insert(0, step);
        }

        /// <summary>
        /// inventoryTab is the currently selected id. The first step is flagged by default, and a
        /// step matching the selected id moves the flag to the step after it. For example, Steps
        /// [T, C] with T selected flags C and returns the T tab then block category C, with colour
        /// tags.
        /// </summary>
        public string Process(Guid inventoryTab)
        {
            // Clears any earlier flag, so an empty hierarchy leaves nothing highlighted.
            TutorialSettings.Flag.None();

            if (Steps.Count > 0)
            {
                TutorialSettings.Flag.ThisGuid(Steps[0].Id);
                var sb = new StringBuilder();
                for (var index = 0; index < Steps.Count; index++)
                {
                    var step = Steps[index];
                    if (inventoryTab == step.Id && Steps.Count > index + 1)
                    {
                        TutorialSettings.Flag.ThisGuid(Steps[index + 1].Id);
                    }

                    if (!step.IsTab)
                    {
                        sb.Append(_locFile.Format("String_BlockCategory", "block category <color=cyan>{0}</color>", step.Name!));
                    }
                    else
                    {
                        sb.Append(_locFile.Format("String_Tab", "<color=cyan>{0}</color> tab", step.Name!));
                    }

                    // The separator goes only between steps, never after the last one.
                    if (index < Steps.Count - 1)
                    {
                        sb.Append(_locFile.Format("String_Then", " then "));
                    }
                }

                return sb.ToString();
            }
            else
            {
                return "";
            }
        }
    }

    public class HierarchyStep
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }

        public bool IsTab { get; set; }

        public HierarchyStep(Guid id, string name, bool isTab)
        {
            Id = id;
            Name = name;
            IsTab = isTab;
        }
    }

    public static class InventoryHelper
    {
        /// <summary>
        /// Cache that is never evicted: each item's hierarchy is computed on first request and
        /// reused afterwards.
        /// </summary>
        private static readonly Dictionary<ItemDefinition, InventoryHierarchy?> _dictionary = new Dictionary<ItemDefinition, InventoryHierarchy?>();

        public static InventoryHierarchy? GetHierarchy(ItemDefinition item)
        {
            if (!_dictionary.TryGetValue(item, out InventoryHierarchy? image))
            {
                image = HandleInventoryMessages(item.InventoryTabOrVariantId);
                _dictionary[item] = image;
            }

            return image;
        }

        /// <summary>
        /// Starts from the item's own reference. A tab gives a one-step hierarchy, while an item
        /// reference is a parent category whose own reference is then followed. A reference that
        /// resolves to neither leaves the hierarchy empty.
        /// </summary>
        private static InventoryHierarchy? HandleInventoryMessages(ReferenceToComponentId inventoryReference)
        {
            var hierarchyImages = new InventoryHierarchy();

            if (Configured.i.Get<ModificationComponentContainerInventoryTab>().Find(inventoryReference.Reference, out InventoryTabDefinition? tab))
            {
                hierarchyImages.Add(new HierarchyStep(tab.ComponentId.Guid, tab.DisplayName.ToString(), true));
            }
            else if (Configured.i.Get<ModificationComponentContainerItem>().Find(inventoryReference.Reference, out ItemDefinition? category))
            {
                hierarchyImages.Add(new HierarchyStep(category.ComponentId.Guid, category.GetInventoryNameConsideringVariants(), false));

                // Caps the upward walk at ten parent lookups, so items that refer to each other in
                // a cycle cannot loop forever. The walk also stops at the first tab or at an
                // unresolved reference.
                const int trapForInfiniteLoop = 10;

                for (int index = 0; index < trapForInfiniteLoop; index++)
                {
                    if (Configured.i.Get<ModificationComponentContainerInventoryTab>().Find(category.InventoryTabOrVariantId.Reference, out tab))
                    {
                        hierarchyImages.Add(new HierarchyStep(tab.ComponentId.Guid, tab.DisplayName.ToString(), true));
                        break;
                    }
                    else if (Configured.i.Get<ModificationComponentContainerItem>().Find(category.InventoryTabOrVariantId.Reference, out category))
                    {
                        hierarchyImages.Add(new HierarchyStep(category.ComponentId.Guid, category.GetInventoryNameConsideringVariants(), false));
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return hierarchyImages;
        }
    }
}
