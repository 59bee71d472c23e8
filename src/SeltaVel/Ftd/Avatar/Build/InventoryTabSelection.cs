/*
 * Tracks which inventory tab or variant group is open. SetTab looks a guid up first among tabs,
 * then items, then prefabs. A tab switches to blocks mode and may load a modded background, while
 * an item or prefab switches to variant mode. UpOne, GetVariant and GetDisplayRect all read
 * TabGuid back, so it should be set through SetTab to stay consistent with TabType.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Helper;
using SeltaVel.Modding.Types;
using SeltaVel.ScriptableObjects;
using System;

namespace SeltaVel.Ftd.Avatar.Build
{
    public class InventoryTabSelection
    {
        private readonly ModificationComponentContainerInventoryTab _tabs;
        private readonly ModificationComponentContainerItem _items;
        private readonly ModificationComponentContainerPrefab _prefabs;
        public enumInventoryTabs TabType = enumInventoryTabs.blocks;
        //the selected guid, not necessarily the item that the block corresponds to, its the item in the correct tab, so special attention has to be paid
        public Guid TabGuid = Guid.Empty;
        private IInventoryUi _uiTabBackground;

        /// <summary>
        /// The three containers come from Configured.i, which must be set up before any selection
        /// is created.
        /// </summary>
        public InventoryTabSelection()
        {
            _tabs = Configured.i.Get<ModificationComponentContainerInventoryTab>();
            _items = Configured.i.Get<ModificationComponentContainerItem>();
            _prefabs = Configured.i.Get<ModificationComponentContainerPrefab>();
        }

        /// <summary>
        /// Acts only in variant mode: the selected item's tab-or-variant reference becomes the new
        /// selection, with a beep. A prefab guid is not found among items, so nothing happens.
        /// </summary>
        public void UpOne()
        {
            if (TabType == enumInventoryTabs.variant)
            {
                var itemDefinition = _items.Find(TabGuid, out bool isFound);
                if (isFound)
                {
                    if (itemDefinition.InventoryTabOrVariantId.IsValidReference)
                    {
                        SetTab(itemDefinition.InventoryTabOrVariantId.Reference.Guid);
                        GUISoundManager.GetSingleton().PlayBeep();
                    }
                }
            }
        }

        public bool SetTab(Guid guid)
        {
            // Reset first, so a failed or hidden lookup leaves no stale custom background.
            _uiTabBackground = new EmptyInventoryUi();

            var tab = _tabs.Find(guid, out bool found);

            // The first container that knows the guid decides. A hidden match returns false
            // without trying the later containers, and TabGuid and TabType keep their old values.
            if (found)
            {
                if (tab.ToBeDisplayed)
                {
                    if (!string.IsNullOrEmpty(tab.CustomScriptName) && !string.IsNullOrWhiteSpace(tab.CustomScriptName))
                    {
                        _uiTabBackground = SeltaVel.Modding.Helper.Helper.ConstructModClass<IInventoryUi, EmptyInventoryUi>(tab.CustomScriptName);
                    }

                    TabGuid = guid;
                    TabType = enumInventoryTabs.blocks;

                    return true;
                }

                return false;
            }

            var item = _items.Find(guid, out found);

            if (found)
            {
                if (item.DisplayOnInventory)
                {
                    TabGuid = guid;
                    TabType = enumInventoryTabs.variant;
                    return true;
                }

                return false;
            }

            var prefab = _prefabs.Find(guid, out found);

            if (found)
            {
                if (prefab.DisplayOnInventory)
                {
                    TabGuid = guid;
                    TabType = enumInventoryTabs.variant;
                    return true;
                }

                return false;
            }

            return false;
        }

        public Vector4i GetDisplayRect(int xPositions, int yPositions)
        {
            // Defaults to the whole grid; for example 10 by 6 positions gives (0, 0, 10, 6). Only
            // a tab guid has its own preview coordinates, so an item or prefab selection gets the
            // default.
            var rect = new Vector4i(0, 0, xPositions, yPositions);

            var tab = _tabs.Find(TabGuid, out bool isFound);

            if (isFound)
            {
                rect = tab.PreviewWindowCoords;
            }

            return rect;
        }

        public bool IsSelected(Guid groupId)
        {
            return TabGuid == groupId;
        }

        /// <summary>
        /// Resolves the current guid as an item, then as a prefab. On a miss the mode falls back to
        /// blocks, while TabGuid stays as it was.
        /// </summary>
        public bool GetVariant(out InventoryItemBaseClass item)
        {
            item = _items.Find(TabGuid, out var isFound);

            if (!isFound)
            {
                item = _prefabs.Find(TabGuid, out isFound);

                if (!isFound)
                {
                    TabType = enumInventoryTabs.blocks;
                    return false;
                }
            }
            return true;
        }

        public void DrawCustomBackground(float[] vXPos, float[] vYPos, SO_Inventory so)
        {
            _uiTabBackground?.OnGui(vXPos, vYPos, so);
        }
    }
}
