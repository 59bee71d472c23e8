/*
 * Defines an inventory tab as a deserialised mod component with a name, complexity, visibility,
 * ordering, preview rectangle, spacing and optional UI script name. CalledOnDeserialise supplies a
 * fallback display name. GuiEditor draws an editor row for each setting and writes each result
 * straight back into the properties. PostLoadInitiate registers every build-guide reference with
 * the linker. All labels and tooltips come from the static _locFile, with English defaults passed
 * alongside each key.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using static ModdingDropDownsFtd;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class InventoryTabDefinition : ModComponentAbstract
	{
		/// <summary>
		/// Created in the constructor. GuiEditor draws its editor last, and PostLoadInitiate walks
		/// its Guides list.
		/// </summary>
		public InventoryLinksToBuildGuides BuildGuides { get; set; }

		/// <summary>
		/// Starts empty. CalledOnDeserialise replaces it with the component name when it has
		/// nothing worth scraping.
		/// </summary>
		public LocalStringScraped DisplayName { get; set; } = new LocalStringScraped("");

		public Complexity Complexity { get; set; }

		/// <summary>
		/// The constructor sets this to true, so a tab shows in the inventory unless the editor
		/// toggle is cleared.
		/// </summary>
		public bool ToBeDisplayed { get; set; }

		/// <summary>
		/// Edited in whole steps and clamped to 0–100. The tooltip says a value of 100 sets the tab
		/// apart from the others.
		/// </summary>
		public int DesiredOrder { get; set; }

		/// <summary>
		/// The editor labels treat x and y as the start column and row, z as the width and w as the
		/// height. Each is clamped to the inventory's xPositions or yPositions minus 1.
		/// </summary>
		public Vector4i PreviewWindowCoords { get; set; }

		/// <summary>
		/// A fraction of the screen, kept between 0 and 0.1 by the editor.
		/// </summary>
		public float ScreenSpacingBeforeTab { get; set; } = 0f;

		public float ScreenSpacingAfterTab { get; set; } = 0f;

		/// <summary>
		/// Empty means no custom script. Per the tooltip, a named script must implement
		/// IInventoryUi.
		/// </summary>
		public string CustomScriptName { get; set; } = "";

		/// <summary>
		/// The base runs first. If the deserialised name isn't worth scraping, the English text
		/// falls back to ComponentId.Name, so an unnamed tab shows its identifier name instead of a
		/// blank.
		/// </summary>
		protected override void CalledOnDeserialise()
		{
			base.CalledOnDeserialise();
			if (!this.DisplayName.WorthScraping)
			{
				this.DisplayName.ScrapableEnglish = base.ComponentId.Name;
			}
		}

		public override void GuiEditor()
		{
			// Shows the tab's identifier for copying. Per the tooltip, item definitions paste this
			// value to join this tab.
			MapEditorGuiCommon.GuidDisplayer(InventoryTabDefinition._locFile.Get("Display_InventoryTabIdentifier", "Inventory Tab Identifier", true), base.ComponentId, true, null, new ToolTip(InventoryTabDefinition._locFile.Get("Display_InventoryTabIdentifier_Tip", "Copy and paste this into any ItemDefinitions that you want to belong to this inventory tab.", true), 200f), null);
			base.GuiEditor();
			this.DisplayName.ScrapableEnglish = MapEditorGuiCommon.StringEditor(InventoryTabDefinition._locFile.Get("Input_DisplayName", "Display name", true), this.DisplayName.ScrapableEnglish, new ToolTip(InventoryTabDefinition._locFile.Get("Input_DisplayName_Tip", "The name used in game", true), 200f));
			// The dropdown marks the entry equal to the current Complexity and assigns whichever
			// entry is picked.
			DDM_Compexity.List((Complexity t) => this.Complexity == t, delegate(Complexity t)
			{
				this.Complexity = t;
			}, new GUILayoutOption[0]);
			this.ToBeDisplayed = MapEditorGuiCommon.BoolEditor(InventoryTabDefinition._locFile.Get("Toggle_DisplayThisTab", "Display this tab", true), this.ToBeDisplayed, new ToolTip(InventoryTabDefinition._locFile.Get("Toggle_DisplayThisTab_Tip", "Deselect this to hide this tab in the inventory", true), 200f));
			this.CustomScriptName = MapEditorGuiCommon.StringEditor(InventoryTabDefinition._locFile.Get("Input_CustomUiScript", "Custom UI script name", true), this.CustomScriptName, new ToolTip(InventoryTabDefinition._locFile.Get("Input_CustomUiScript_Tip", "Put the name of a custom script in here. Must have IInventoryUi interface on it. Use AbstractInventoryUi as a base class for some examples.", true), 200f));
			// Steps by 1. A failed parse yields 0, and the clamp keeps the value within 0–100. The
			// int cast then truncates, so a typed 42.7 is stored as 42.
			MapEditorGuiCommon.EditAttributePlusMinus(InventoryTabDefinition._locFile.Get("Option_DesiredTabPosition", "Desired Tab Position", true), (float)this.DesiredOrder, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 100f), delegate(float t)
			{
				this.DesiredOrder = (int)t;
			}, new ToolTip(InventoryTabDefinition._locFile.Get("Option_DesiredTabPosition_Tip", "Set the desired position of this tab in the inventory screen. Any tab of desired order 100 will appear separate from all other tabs.", true), 200f), false);
			MapEditorGuiCommon.DisplayHeader(InventoryTabDefinition._locFile.Get("Header_BlockPreviewWindowDisplayCoordinates", "Block preview window display coordinates", true), new ToolTip(InventoryTabDefinition._locFile.Get("Header_BlockPreviewWindowDisplayCoordinates_Tip", "Set where blocks will be previewed", true), 200f));
			// The four preview editors all change this local. It is stored back through the
			// property setter only once all of them have run.
			Vector4i previewWindowCoords = this.PreviewWindowCoords;
			// The upper bound comes from LazyLoader.Inventory at each edit. For example, with
			// xPositions 10, typing 12 is clamped to 9, and RoundToInt turns 3.6 into 4.
			MapEditorGuiCommon.EditAttributePlusMinus(InventoryTabDefinition._locFile.Get("Option_PreviewStartX", "Preview Start X", true), (float)previewWindowCoords.x, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().xPositions - 1)), delegate(float t)
			{
				previewWindowCoords.x = Mathf.RoundToInt(t);
			}, new ToolTip(InventoryTabDefinition._locFile.Get("Option_PreviewStartX_Tip", "Start on column (from left)...", true), 200f), false);
			MapEditorGuiCommon.EditAttributePlusMinus(InventoryTabDefinition._locFile.Get("Option_PreviewStartY", "Preview Start Y", true), (float)previewWindowCoords.y, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().yPositions - 1)), delegate(float t)
			{
				previewWindowCoords.y = Mathf.RoundToInt(t);
			}, new ToolTip(InventoryTabDefinition._locFile.Get("Option_PreviewStartY_Tip", "Start on row (from top)...", true), 200f), false);
			// The width is clamped to the same 0 to xPositions−1 range as the start column,
			// independently of the chosen start.
			MapEditorGuiCommon.EditAttributePlusMinus(InventoryTabDefinition._locFile.Get("Option_PreviewWidthX", "Preview Width X", true), (float)previewWindowCoords.z, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().xPositions - 1)), delegate(float t)
			{
				previewWindowCoords.z = Mathf.RoundToInt(t);
			}, new ToolTip(InventoryTabDefinition._locFile.Get("Option_PreviewWidthX_Tip", "Width (towards right)...", true), 200f), false);
			// The height uses yPositions−1 as its bound, like the start row.
			MapEditorGuiCommon.EditAttributePlusMinus(InventoryTabDefinition._locFile.Get("Option_PreviewHeightX", "Preview Height X", true), (float)previewWindowCoords.w, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().yPositions - 1)), delegate(float t)
			{
				previewWindowCoords.w = Mathf.RoundToInt(t);
			}, new ToolTip(InventoryTabDefinition._locFile.Get("Option_PreviewHeightX_Tip", "Height (towards down)...", true), 200f), false);
			// Steps by 0.01 and clamps to 0–0.1. For example, 0.1 plus one step gives 0.11, which
			// is clamped back to 0.1.
			MapEditorGuiCommon.EditAttributePlusMinus(InventoryTabDefinition._locFile.Get("Option_SpacingBeforeTab", "Spacing before the tab", true), this.ScreenSpacingBeforeTab, 3, (float t) => t - 0.01f, (float t) => t + 0.01f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 0.1f), delegate(float t)
			{
				this.ScreenSpacingBeforeTab = t;
			}, new ToolTip(InventoryTabDefinition._locFile.Get("Option_SpacingBeforeTab_Tip", "The spacing as a fraction of the screen that is used before this tab is displayed", true), 200f), false);
			MapEditorGuiCommon.EditAttributePlusMinus(InventoryTabDefinition._locFile.Get("Option_SpacingAfterTab", "Spacing after the tab", true), this.ScreenSpacingAfterTab, 3, (float t) => t - 0.01f, (float t) => t + 0.01f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 0.1f), delegate(float t)
			{
				this.ScreenSpacingAfterTab = t;
			}, new ToolTip(InventoryTabDefinition._locFile.Get("Option_SpacingAfterTab_Tip", "The spacing as a fraction of the screen that is used after this tab is displayed", true), 200f), false);
			// Commits the four preview edits made above in a single assignment.
			this.PreviewWindowCoords = previewWindowCoords;
			this.BuildGuides.GuiEditor();
		}

		public InventoryTabDefinition()
		{
			this.BuildGuides = new InventoryLinksToBuildGuides();
			this.ToBeDisplayed = true;
		}

		/// <summary>
		/// The base runs first. Then each build guide's reference is added to the linker, and an
		/// empty Guides list adds nothing.
		/// </summary>
		public override void PostLoadInitiate(ConfigurationManagerComponentLinker linker)
		{
			base.PostLoadInitiate(linker);
			foreach (InventoryLinkToBuildGuide link in this.BuildGuides.Guides)
			{
				linker.AddReferenceToComponent(link.BuildGuideReference);
			}
		}

		/// <summary>
		/// Loaded once, when the type is initialised, and shared by every instance's editor labels.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Modding_Types_InventoryTabDefinition");
	}
}
