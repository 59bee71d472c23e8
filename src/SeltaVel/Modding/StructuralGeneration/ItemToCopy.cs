/*
 * Wraps one source item, looked up by guid when constructed, and finds or creates the
 * duplicate-and-change definitions that copy it. GetExistingDuplicator searches the cached
 * components for one that duplicates this guid with a given geometry, while MakeDuplicator adds a
 * fresh entry to a chosen modification.
 */
using System;
using System.Linq;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;

namespace SeltaVel.Modding.StructuralGeneration
{
    public class ItemToCopy
    {
        public Guid Guid { get; }

        public ItemDefinition Item { get; }

        public bool Valid { get; }

        public string DescriptionPrefix { get; set; }

        public ItemToCopy(Guid guid, string descriptionPrefix)
        {
            DescriptionPrefix = descriptionPrefix;
            Guid = guid;
            // Find reports through found whether the guid matched, and Valid keeps that flag so
            // callers can tell a missing guid apart from a found item.
            Item = (Configured.i.Get<ModificationComponentContainerItem>()).Find(guid, out bool found);
            Valid = found;
        }

        public bool GetExistingDuplicator(BlockGeometry geometry, out ItemDuplicateAndChangeDefinition existing)
        {
            ModificationComponentContainerItemDuplcateAndChange modificationComponentContainerItemDuplcateAndChange = Configured.i.Get<ModificationComponentContainerItemDuplcateAndChange>();
            // FirstOrDefault yields the first match or null, so the method returns false when no
            // cached component pairs this guid with the given geometry.
            existing =
                modificationComponentContainerItemDuplcateAndChange.CachedComponents.FirstOrDefault(t =>
                    t.IdToDuplicate.Reference.Guid == Guid && t.DragSettings.Geometry == geometry);

            return existing != null;
        }

        public ItemDuplicateAndChangeDefinition MakeDuplicator(Modification selectedMod)
        {
            return (ItemDuplicateAndChangeDefinition) (selectedMod.Get<ModificationComponentContainerItemDuplcateAndChange>()).AddNew();
        }

        public override string ToString()
        {
            return $"{Item}: {DescriptionPrefix}";
        }
    }
}
