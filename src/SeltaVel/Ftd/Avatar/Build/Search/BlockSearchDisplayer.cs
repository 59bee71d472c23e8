/*
 * Draws the block search panel inside the inventory with Unity's immediate-mode GUILayout, and
 * runs on every GUI pass. DisplayOnUi keeps the query text, calls BlockSearch.GetResults again
 * only when the text changes, and draws up to 100 results as buttons. DisplayItem tells a single
 * click (show in inventory) from a double click (select and close) and positions a custom tooltip.
 * Tooltips carry the "bs " prefix plus the item GUID, which lets a hovered result be recognised.
 * When none of these tooltips is showing, a timer puts the tip offsets back after the fade time.
 */
using SeltaVel.Core.UiSounds;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Localisation;
using SeltaVel.Modding.Types;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using System;
using System.Linq;
using System.Timers;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.Search
{
    public class BlockSearchDisplayer
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static BlockSearchDisplayer()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Avatar_Build_BlockSearchDisplayer");
        }

        /// <summary>
        /// Caps the number of buttons drawn each pass; any results beyond it are not shown.
        /// </summary>
        private const int MaxLength = 100;
        /// <summary>
        /// Seconds of unscaled time within which a second click on the same row counts as a double
        /// click.
        /// </summary>
        private const float DoubleClickMaxTime = 0.5f;
        private const string SearchBarName = "search bar";

        private SO_Inventory SO = LazyLoader.Inventory.Get();

        private Vector2 listScroll = Vector2.zero;

        /// <summary>
        /// Marks this panel's tooltips so they can be told apart from other controls' tooltips.
        /// </summary>
        private readonly string prefix = "bs ";

        private string query = "";
        private float lastClickTime;
        /// <summary>
        /// -1 means no row is waiting for a second click.
        /// </summary>
        private int lastClickIndex = -1;
        /// <summary>
        /// A blank query starts the list off as the selection history.
        /// </summary>
        private System.Collections.Generic.List<ItemDefinition> results = BlockSearch.GetResults("");
        private Timer timer;

        // For refreshing results, use BlockSearch.UpdateItems()

        public void DisplayOnUi(Rect R, MainConstruct C)
        {
            GUILayout.BeginArea(R, SO.STYLE_ComplexityMessage);
            GUILayout.BeginVertical();

            // Keeps the previous text so an edit made during this pass can be detected after the
            // field is drawn.
            var queryO = query;
            GUI.SetNextControlName(SearchBarName);
            query = GUILayout.TextField(query, SO.tabs);

            // Escape closes the inventory only while the search bar has focus, and the close is
            // deferred to the next frame.
            if (GUI.GetNameOfFocusedControl() == SearchBarName)
            {
                if (Event.current.keyCode == KeyCode.Escape)
                {
                    InventoryGUI.Instance.DeactivateGui(GuiDeactivateType.NextFrame);
                }
            }

            if (queryO != query)
            {
                results = BlockSearch.GetResults(query);
                // Resets the pending click so a stale index can't pair with a click on a different
                // item at the same row.
                lastClickIndex = -1;
            }

            listScroll = GUILayout.BeginScrollView(listScroll, SO.STYLE_ComplexityMessage);

            for (var i = 0; i < Math.Min(MaxLength, results.Count); i++)
            {
                DisplayItem(i, R);
            }

            if (results.Count == 0)
            {
                GUILayout.FlexibleSpace();
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.Label(_locFile.Get("Label_EnterQuery", "Enter a query in the text field to search blocks\nPress <color=cyan>Tab</color> to focus", true), ConsoleStyles.Instance.Styles.Display.DisplayText.Style);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndScrollView();

            GUILayout.EndVertical();
            GUILayout.EndArea();

            // Our tooltip is not showing and no reset is pending, so start a timer for the fade
            // time plus 10 ms; for example, a 0.3 s fade gives 310 ms. The timer restores the
            // offsets of 10,10 that DisplayItem overrode.
            if (!GUI.tooltip.StartsWith(prefix) && timer == null)
            {
                timer = new Timer((TipDisplayer.Instance.TooltipFadeTime * 1000) + 10);
                timer.Elapsed += (obj, e) =>
                {
                    TipDisplayer.Instance.XOffset = 10;
                    TipDisplayer.Instance.YOffset = 10;
                };
                timer.Start();
            }
        }

        private void DisplayItem(int index, Rect R)
        {
            var item = results[index];

            if (GUILayout.Button(new GUIContent(item.DisplayName.ToString(),
                prefix + item.ComponentId.Guid), SO.tabs))
            {
                // For example, clicks at 2.0 s and 2.3 s select the item, while 2.0 s and 2.6 s
                // count as a fresh single click that restarts the window.
                if (lastClickIndex == index && Time.unscaledTime - lastClickTime < DoubleClickMaxTime)
                {
                    BlockSearch.SelectItem(item);
                    GUISoundManager.GetSingleton().PlayBeep();
                    InventoryGUI.Instance.DeactivateGui(GuiDeactivateType.NextFrame);
                }
                else
                {
                    lastClickTime = Time.unscaledTime;
                    lastClickIndex = index;
                    GUISoundManager.GetSingleton().PlayBeep();
                    InventoryGUI.Instance.SetToItemNumber(item, cBuild.GetSingleton());
                }
            }

            // This button is hovered: cancel any pending offset reset and place the tip ourselves.
            if (GUI.tooltip == prefix + item.ComponentId.Guid)
            {
                timer?.Dispose();
                timer = null;
                var tip = item.GetToolTip();
                tip.Suffix(_locFile.Get("Tip_ViewInInventory", "<color=magenta>Click to view in inventory.\nDouble click to select and close inventory.</color>", true));
                var size = tip.SizeNeeded();
                var mouse = UnityEngine.Input.mousePosition;
                // Input.mousePosition counts y from the bottom of the screen, and GUI coordinates
                // count from the top.
                mouse.y = Screen.height - mouse.y;
                // mouse.x + XOffset equals screen width minus tip width, which puts the tip
                // against the right edge. For example, a 1920 screen, a 300 wide tip and the mouse
                // at 500 give 1120.
                TipDisplayer.Instance.XOffset = (int) (Screen.width - size.x - mouse.x);
                // mouse.y + YOffset equals R.y minus tip height, which puts the tip just above the
                // panel.
                TipDisplayer.Instance.YOffset = (int) (R.y - size.y - mouse.y);
                TipDisplayer.Instance.SetTip(tip);
            }
        }
    }
}
