/*
 * Runs a ten-slot build toolbar keyed by component Guid, saved to profile.buildtoolbar. On load,
 * GetItemsFromKeys turns the saved keys back into item or prefab definitions. In inventory mode, a
 * slot key binds the item under the mouse to that slot; otherwise it hands the slot's item to the
 * build tool as the block to place. Each item sits in at most one slot, because binding it clears
 * any other slot already holding it.
 */
using System;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.PlayerProfiles;

public class MBuildToolbar_Ftd : MToolbar_Abstract<Guid, InventoryItemBaseClass>
{
    public override ModuleTypeSpecific ModuleTypeSpecific => ModuleTypeSpecific.BuildToolbar;

    protected override void GetItemsFromKeys()
    {
        var modificationComponentContainerItem = Configured.i.Get<ModificationComponentContainerItem>();
        var modificationComponentContainerPrefab = Configured.i.Get<ModificationComponentContainerPrefab>();
        // Only the first ten keys are resolved, even if more are stored. ToolbarItems is indexed
        // in step with ToolbarKeys.
        var keyCount = ToolbarKeys.Length;
        for (var i = 0; i < Mathf.Min(10, keyCount); i++)
        {
            if (ToolbarKeys[i] == Guid.Empty)
            {
                continue;
            }

            // Keys are looked up as items first and only then as prefabs. A definition whose
            // InventoryTabOrVariantId is not a valid reference is dropped and its key is cleared,
            // so it is not saved again. A key found in neither container is left as it was.
            ItemDefinition itemDefinition = modificationComponentContainerItem.Find(ToolbarKeys[i], out var found);
            if (found)
            {
                ToolbarItems[i] = itemDefinition;
                if (ToolbarItems[i] != null && ToolbarItems[i].InventoryTabOrVariantId.IsValidReference)
                {
                    continue;
                }

                ToolbarItems[i] = null;
                ToolbarKeys[i] = Guid.Empty;
            }
            else
            {
                PrefabDefinition prefabDefinition = modificationComponentContainerPrefab.Find(ToolbarKeys[i], out found);
                if (!found)
                {
                    continue;
                }

                ToolbarItems[i] = prefabDefinition;
                if (ToolbarItems[i] != null && ToolbarItems[i].InventoryTabOrVariantId.IsValidReference)
                {
                    continue;
                }

                ToolbarItems[i] = null;
                ToolbarKeys[i] = Guid.Empty;
            }
        }
    }

    protected override bool Select(InventoryItemBaseClass item)
    {
        cBuild.GetSingleton().SetBlockToPlace(item);
        return true;
    }

    protected override bool CheckAssign(int i, out InventoryItemBaseClass toAssign, out Guid guidToAssign)
    {
        // Does the same binding as the inventory branch of ItemSelectionKeyPressed, but hands the
        // result back through out parameters so the base class can store it.
        if (InventoryGUI.Instance.GetMouseOverItem() != null)
        {
            for (var j = 0; j < 10; j++)
            {
                if (ToolbarItems[j] == InventoryGUI.Instance.GetMouseOverItem())
                {
                    ToolbarItems[j] = null;
                    ToolbarKeys[j] = Guid.Empty;
                }
            }

            toAssign = InventoryGUI.Instance.GetMouseOverItem();
            guidToAssign = InventoryGUI.Instance.GetMouseOverItem().ComponentId.Guid;
            return true;
        }

        toAssign = null;
        guidToAssign = Guid.Empty;
        return false;
    }

    public void ItemSelectionKeyPressed(int ii, enumBuildMode buildMode)
    {
        // Out-of-range slot numbers land on the nearest end: 12 selects slot 9 and -1 selects slot
        // 0.
        ii = Mathf.Clamp(ii, 0, 9);
        if (buildMode == enumBuildMode.activeInventory)
        {
            if (InventoryGUI.Instance.GetMouseOverItem() != null)
            {
                // Clears every slot that already holds the hovered item before binding it, so
                // moving an item from slot 3 to slot 5 empties slot 3.
                for (var i = 0; i < 10; i++)
                {
                    if (ToolbarItems[i] == InventoryGUI.Instance.GetMouseOverItem())
                    {
                        ToolbarItems[i] = null;
                        ToolbarKeys[i] = Guid.Empty;
                    }
                }

                ToolbarItems[ii] = InventoryGUI.Instance.GetMouseOverItem();
                ToolbarKeys[ii] = InventoryGUI.Instance.GetMouseOverItem().ComponentId.Guid;
                GUISoundManager.GetSingleton().PlayBeep();
                return;
            }

            GUISoundManager.GetSingleton().PlayFailure();
            return;
        }

        // Outside inventory mode the key selects the slot's item. An empty slot plays the failure
        // sound and changes nothing.
        if (ToolbarItems[ii] != null)
        {
            cBuild.GetSingleton().SetBlockToPlace(ToolbarItems[ii]);
            GUISoundManager.GetSingleton().PlayBeep();
            return;
        }

        GUISoundManager.GetSingleton().PlayFailure();
    }

    protected override string FilenameAndExtension => "profile.buildtoolbar";
}
