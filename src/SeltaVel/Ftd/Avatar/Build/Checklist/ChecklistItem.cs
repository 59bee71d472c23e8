/*
 * Models one build checklist row: a completion predicate, done and to-do texts, an optional
 * tooltip and an optional inventory item to jump to. Check must run first, because it sets
 * IsComplete from fnIsCompleted, and Display then draws the row from that stored value. When the
 * row is incomplete, clicking it selects the linked item in the build inventory. Clicking again
 * while that item is already selected closes the inventory.
 */
using SeltaVel.Core.UiSounds;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;

using System;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.Checklist
{
    public class ChecklistItem
    {
        public bool IsComplete { get; private set; }
        public string ChecklistItemName { get; private set; }

        public InventoryItemBaseClass BlockRedirect { get; private set; }

        public string ChecklistTextStillToDo { get; set; }

        public string ChecklistTextFinished { get; set; }

        public ToolTip MouseOverToolTip { get; set; }

        public ChecklistItem(string name, Guid blockRedirect)
        {
            ChecklistItemName = name;
            ChecklistTextStillToDo = "";
            ChecklistTextFinished = "";

            MouseOverToolTip = null;

            // An empty Guid means the row has no inventory target. Otherwise the item container is
            // searched first, and the prefab container is searched only when that fails.
            if (blockRedirect != Guid.Empty)
            {
                BlockRedirect = Configured.i.Get<ModificationComponentContainerItem>().Find(blockRedirect, out bool found);

                if (!found)
                {
                    BlockRedirect = Configured.i.Get<ModificationComponentContainerPrefab>().Find(blockRedirect, out found);
                }
            }
        }

        public void Display(SO_Checklist _s, MainConstruct C)
        {
            GUILayout.BeginHorizontal();

            if (IsComplete)
            {
                // Every control in the row carries the same "cl"+name tooltip string, so the
                // GUI.tooltip check below can tell when the mouse is over any part of this row.
                GUILayout.Label(new GUIContent("", "cl" + ChecklistItemName), _s.STYLE_Complete);
                GUILayout.Label(new GUIContent(ChecklistTextFinished, "cl" + ChecklistItemName), _s.STYLE_CompleteText);
            }
            else
            {
                bool pressed = false;

                // Either the tick box or the text button counts as a click.
                pressed |= GUILayout.Button(new GUIContent("", "cl" + ChecklistItemName), _s.STYLE_Incomplete);
                pressed = pressed || GUILayout.Button(new GUIContent(ChecklistTextStillToDo, "cl" + ChecklistItemName), _s.STYLE_IncompleteText);

                if (pressed)
                {
                    if (BlockRedirect != null)
                    {
                        // Checked before the selection changes, so a click on an item that is
                        // already selected closes the inventory and works as a toggle.
                        bool isClosed = InventoryGUI.Instance.GetCurrentSelection() == BlockRedirect;

                        GUISoundManager.GetSingleton().PlayBeep();
                        InventoryGUI.Instance.SetToItemNumber(BlockRedirect, cBuild.GetSingleton());

                        if (isClosed)
                        {
                            InventoryGUI.Instance.DeactivateGui();
                        }
                    }
                }
            }


            // GUI.tooltip holds the tooltip string of the control under the mouse, which is how
            // hovering this row is detected.
            if (GUI.tooltip == "cl" + ChecklistItemName)
            {
                if (MouseOverToolTip != null)
                {
                    TipDisplayer.Instance.SetTip(MouseOverToolTip);
                }
            }


            GUILayout.EndHorizontal();
        }

        public void Check(MainConstruct C)
        {
            IsComplete = fnIsCompleted(C);
        }

        /// <summary>
        /// Must be assigned before Check is called, because Check invokes it directly.
        /// </summary>
        public Func<MainConstruct, bool> fnIsCompleted { get; set; }
    }
}
