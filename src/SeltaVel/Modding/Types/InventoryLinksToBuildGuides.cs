/*
 * Holds a tab's list of buttons that link to build guides and draws the map-editor controls that
 * change it. Each entry stores a guide reference, button text, tooltip and grid position, and
 * every edit is written straight back into the entry. The editor also removes an entry when its
 * delete button is clicked and appends a blank one when the add button is clicked.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class InventoryLinksToBuildGuides
	{
		/// <summary>
		/// Starts with an empty list, so GuiEditor can read Count without a null check.
		/// </summary>
		public InventoryLinksToBuildGuides()
		{
            this.Guides = new List<InventoryLinkToBuildGuide>();
        }

        /// <summary>
        /// Localisation file for the labels and tooltips, loaded once when the type is first used.
        /// </summary>
        public static ILocFile _locFile;

		static InventoryLinksToBuildGuides()
		{
			_locFile = Loc.GetFile("Modding_Types_InventoryLinksToBuildGuides");
		}

		/// <summary>
		/// Entries keep the order in which they were added; the editor shows them in that order.
		/// </summary>
		public List<InventoryLinkToBuildGuide> Guides { get; set; }

		public void GuiEditor()
		{
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_BuildGuides", "Links to build guides"), new ToolTip(_locFile.Get("Header_BuildGuides_Tip", "Below you will find ways of linking build guides into this inventory tab")));
			// The index and count are kept by hand so an entry can be removed partway through the
			// loop.
			int i = 0;
			int count = this.Guides.Count;
			while (i < count)
			{
				// A fresh local on each pass lets the delegates below change this entry and no
				// other.
				InventoryLinkToBuildGuide guide = this.Guides[i];
				MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_BuildGuideReference", "Build Guide Reference"), guide.BuildGuideReference.Reference, false, delegate(ComponentId t)
				{
					guide.BuildGuideReference.Reference = t;
				}, new ToolTip(_locFile.Get("Display_BuildGuideReference_Tip", "Paste the ComponentId of a build guide in here to link to it")), delegate
				{
					guide.BuildGuideReference.ClearReference();
				});
				guide.ButtonName = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_ButtonText", "Button text"), guide.ButtonName, new ToolTip(_locFile.Get("Input_ButtonText_Tip", "The text displayed on the inventory button")));
				guide.Tooltip = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_ButtonTooltip", "Button Tooltip"), guide.Tooltip, new ToolTip(_locFile.Get("Input_ButtonTooltip_Tip", "The text displayed when mouse is over the inventory button")));
				// Clamped between 0 and the inventory's column count minus 1, the same range block
				// positions use.
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_InventoryXLocation", "Inventory X location"), guide.InventoryXPosition, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().xPositions - 1)), delegate(float t)
				{
					guide.InventoryXPosition = (int)t;
				}, new ToolTip(_locFile.Get("Option_InventoryXLocation_Tip", "The X position (column) where the button is displayed. Starting at 0 on the left.")));
				// Clamped between 0 and the inventory's row count minus 1.
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_InventoryYLocation", "Inventory Y location"), guide.InventoryYPosition, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().yPositions - 1)), delegate(float t)
				{
					guide.InventoryYPosition = (int)t;
				}, new ToolTip(_locFile.Get("Option_InventoryYLocation_Tip", "The Y position (row) where the button is displayed. Starting at 0 at the top.")));
				// The fields above were already drawn and edited for this entry before it is
				// deleted.
				if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisLink", "Delete this link"), new ToolTip(_locFile.Get("Button_DeleteThisLink_Tip", "Permanently delete the link to this build guide"))))
				{
					// With 3 entries and a delete at i = 1, i drops to 0 and count to 2, then i++
					// makes it 1, the entry that was at index 2.
					this.Guides.RemoveAt(i);
					i--;
					count--;
				}
				i++;
			}
			// The new entry is added after the loop, so it first appears on the next GUI pass.
			if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_NewLink", "Add a new link"), new ToolTip(_locFile.Get("Button_NewLink_Tip", "Add a new link"))))
			{
				this.Guides.Add(new InventoryLinkToBuildGuide());
			}
		}
	}
}
