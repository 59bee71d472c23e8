/*
 * Serves as the shared base for items placed on the inventory grid. It resolves the names shown in
 * the inventory, loads a thumbnail texture in the background, and links component references after
 * load. It also draws the editor controls for these settings and can hide an item whose feature is
 * still work in progress. Subclasses supply placement checks, tooltips and the object type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Planets.World.Unlocks;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using static ModdingDropDownsFtd;
using UnityEngine;
using Object = System.Object;

namespace SeltaVel.Modding.Types
{
	/// <summary>
	/// Fields marked JsonIgnore are runtime-only and are not saved with the component.
	/// </summary>
	public abstract class InventoryItemBaseClass : ModComponentAbstract
	{
		/// <summary>
		/// Localisation file for every editor label and tooltip below, loaded once when the type is
		/// first used.
		/// </summary>
		public static ILocFile _locFile;

		static InventoryItemBaseClass()
		{
			_locFile = Loc.GetFile("Modding_Types_InventoryItemBase");
		}

		/// <summary>
		/// Stays unset until LoadAsync, started from GetThumbnail, finishes.
		/// </summary>
		[JsonIgnore]
		public Texture2D Thumbnail;

		/// <summary>
		/// Makes GetInventoryNameConsideringVariants use the category name instead of the item
		/// name.
		/// </summary>
		[JsonIgnore]
		public bool HasVariants { get; set; }

		/// <summary>
		/// An empty value is left out of the JSON and read back as the default "".
		/// </summary>
		[DefaultValue("")]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string ReleaseInFeature { get; set; } = "";

		public LocalStringScraped DisplayName { get; set; } = new LocalStringScraped("");

		public LocalStringScraped InventoryNameOverride { get; set; } = new LocalStringScraped("");

		public LocalStringScraped InventoryCategoryNameOverride { get; set; } = new LocalStringScraped("");

		/// <summary>
		/// Column on the inventory grid; the editor clamps it between 0 and xPositions - 1.
		/// </summary>
		public int InventoryXPosition { get; set; }

		/// <summary>
		/// Row on the inventory grid; the editor clamps it between 0 and yPositions - 1.
		/// </summary>
		public int InventoryYPosition { get; set; }

		public bool DisplayOnInventory { get; set; } = true;

		public ReferenceToComponentId InventoryTabOrVariantId { get; set; } = new ReferenceToComponentId();

		public Complexity Complexity { get; set; }

		public WorldUnlock Unlock { get; set; }

		public ReferenceToComponentId IconReference { get; set; } = new ReferenceToComponentId();

		public ReferenceToComponentId HelpPageIdentifierReference { get; set; } = new ReferenceToComponentId();

		public ExternalLink ExternalLink { get; set; } = new ExternalLink();

		public virtual ResourcePacket Cost { get; set; } = new ResourcePacket();

		/// <summary>
		/// Set on the first GetThumbnail call so the load is started only once.
		/// </summary>
		[JsonIgnore]
		private bool _checkedForThumbnail;

		/// <summary>
		/// When DisplayName has nothing worth scraping, it is filled from ComponentId.Name, so an
		/// item is never left without a shown name.
		/// </summary>
		protected override void CalledOnDeserialise()
		{
			base.CalledOnDeserialise();
			if (!DisplayName.WorthScraping)
			{
				DisplayName.ScrapableEnglish = ComponentId.Name;
			}
		}

		/// <summary>
		/// A blank override falls back to DisplayName.
		/// </summary>
		public string GetInventoryName()
		{
			if (string.IsNullOrEmpty(InventoryNameOverride.ToString()))
			{
				return DisplayName.ToString();
			}
			return InventoryNameOverride.ToString();
		}

		/// <summary>
		/// Falls back through GetInventoryName, so with both overrides empty the category name is
		/// DisplayName.
		/// </summary>
		public string GetInventoryCategoryName()
		{
			if (string.IsNullOrEmpty(InventoryCategoryNameOverride.ToString()))
			{
				return GetInventoryName();
			}
			return InventoryCategoryNameOverride.ToString();
		}

		/// <summary>
		/// For an item with variants and an empty category override this still ends at the
		/// inventory name, then DisplayName.
		/// </summary>
		public string GetInventoryNameConsideringVariants()
		{
			if (HasVariants)
			{
				return GetInventoryCategoryName();
			}
			return GetInventoryName();
		}

		/// <summary>
		/// The first call only starts the load and returns the current Thumbnail, which may still
		/// be null. Later calls return the texture once the coroutine has set it.
		/// </summary>
		public Texture2D GetThumbnail()
		{
			if (!_checkedForThumbnail)
			{
				_checkedForThumbnail = true;
				CoroutineLaunch.StartThisCoroutine(LoadAsync());
			}
			return Thumbnail;
		}

		/// <summary>
		/// Looks up R_Thumbnails/{Guid} through Resources. A missing asset or one that is not a
		/// Texture2D leaves Thumbnail null, and no retry follows because the checked flag is
		/// already set.
		/// </summary>
		private IEnumerator LoadAsync()
        {
            ResourceRequest loader = Resources.LoadAsync<Texture2D>($"R_Thumbnails/{ComponentId.Guid}");
			yield return loader;
			Thumbnail = (loader.asset as Texture2D);
		}

        /// <summary>
        /// Registers the tab/variant reference and the icon reference with the linker so they can
        /// be resolved after load.
        /// </summary>
        public override void PostLoadInitiate(ConfigurationManagerComponentLinker linker)
        {
            base.PostLoadInitiate(linker);
            linker.AddReferenceToComponent(this.InventoryTabOrVariantId);
            linker.AddReferenceToComponent(this.IconReference);
        }

		/// <summary>
		/// Draws the inventory settings in the map editor, writing each edited value straight back
		/// to its property on every GUI pass.
		/// </summary>
		public override void GuiEditor()
		{
			base.GuiEditor();
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_InventoryDisplayOptions", "Inventory display options"), new ToolTip(_locFile.Get("Header_InventoryDisplayOptions_Tip", "How this block displays in the inventory")));
			DisplayName.ScrapableEnglish = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_DisplayName", "Display name"), DisplayName.ScrapableEnglish, new ToolTip(_locFile.Get("Input_DisplayName_Tip", "The name displayed inside the game to the players. Changing this name does not alter the filename which is convienient if using version control software.")));
			InventoryNameOverride.ScrapableEnglish = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_Inventory", "Inventory name override"), InventoryNameOverride.ScrapableEnglish, new ToolTip(_locFile.Get("Input_Inventory_Tip", "The string displayed in the inventory. If left blank the full display name will be used. Sometimes inventory names can be shorter than full block names if the context of the inventory page helps to clarify what the block is. An example would be calling a Missile Connector a Connector when it is on a Missile Tab of the inventory")));
			InventoryCategoryNameOverride.ScrapableEnglish = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_InventoryCategory", "Inventory category name override"), InventoryCategoryNameOverride.ScrapableEnglish, new ToolTip(_locFile.Get("Input_InventoryCategory_Tip", "This string is displayed if this block opens up a category of variant blocks. It will only be displayed on the top level. You may want to make the Warp Controller category name 'Warp Drives' so that the player clicks 'Warp Drives' and then immediately selects 'Warp Controller'.")));
			// The feature label can only be edited in debug builds; in release builds the saved
			// value is kept as it is.
			if (Debug.isDebugBuild)
			{
				ReleaseInFeature = MapEditorGuiCommon.StringEditor("Release in this feature label", ReleaseInFeature, new ToolTip("Leave blank if you don't know what this is. You could put 'flamer' in here and then define in the code that 'flamer' is version 3.1.0.15 and this part would only appear beyond 3.1.0.15. This field is only editable in development versions"));
			}
			// The first delegate stores a pasted ComponentId; the second clears the reference.
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_InventoryTab", "Inventory tab or 'variant' ID"), InventoryTabOrVariantId.Reference, true, delegate(ComponentId t)
			{
				InventoryTabOrVariantId.Reference = t;
			}, new ToolTip(_locFile.Get("Display_InventoryTab_Tip", "Paste in the inventory tab's GUID or the GUID of another block so that you can set up a set of 'variants'")), delegate
			{
				InventoryTabOrVariantId.ClearReference();
			});
			// Minus and plus step by 1, typed text uses 0 as its fallback, and the clamp uses the
			// inventory grid size. With 10 columns the result stays between 0 and 9.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_XPosition", "X position (from left)"), InventoryXPosition, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().xPositions - 1)), delegate(float t)
			{
				// The value is already clamped, so casting to int just drops any fraction.
				InventoryXPosition = (int)t;
			}, new ToolTip(_locFile.Get("Option_XPosition_Tip", "The left-right position this block will be displayed at in the inventory. 0 is far left.")));
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_YPosition", "Y position (from top)"), InventoryYPosition, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().yPositions - 1)), delegate(float t)
			{
				InventoryYPosition = (int)t;
			}, new ToolTip(_locFile.Get("Option_YPosition_Tip", "The up-down position this block will be displayed at in the inventory. 0 is top row.")));
			
            DisplayOnInventory = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_DisplayIn", "Display in the inventory"), DisplayOnInventory, new ToolTip(_locFile.Get("Toggle_DisplayIn_Tip", "Uncheck this to hide, for example, a work in progress block")));
			// Draws the complexity dropdown; the first delegate marks the current choice and the
			// second stores the one picked.
			DDM_Compexity.List((Complexity t) => Complexity == t, delegate(Complexity t)
			{
				Complexity = t;
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_PageLink", "Help page link"), HelpPageIdentifierReference.Reference, true, delegate(ComponentId t)
			{
				HelpPageIdentifierReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_PageLink_Tip", "Paste the link to the help page in here so that a button appears in the inventory to bring up relevant help.")), delegate
			{
				HelpPageIdentifierReference.ClearReference();
			});
			ExternalLink.Name = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_ExternalLink", "External Link Name"), ExternalLink.Name, new ToolTip(_locFile.Get("Input_ExternalLink_Tip", "Leave blank to ignore")));
			ExternalLink.Url = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_ExternalLinkUrl", "External Link Url"), ExternalLink.Url, new ToolTip(_locFile.Get("Input_ExternalLinkUrl_Tip", "Leave blank to ignore")));
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Icon", "Icon To Use (optional)"), IconReference.Reference, true, delegate(ComponentId t)
			{
				IconReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_Icon_Tip", "Paste in a texture ID of an icon.")), delegate
			{
				IconReference.ClearReference();
			});
		}

		/// <summary>
		/// Returns 0 unless a subclass overrides it.
		/// </summary>
		public virtual float GetInventoryMaterialCostWithResources()
		{
			return 0f;
		}

		/// <summary>
		/// Hides the item only when its feature is WorkInProgress. Any other state leaves
		/// DisplayOnInventory as it was, and nothing here sets it back to true.
		/// </summary>
		public override void Flush()
		{
			if (FeatureRelease.IsReleased(this.ReleaseInFeature) == ReleaseState.WorkInProgress)
			{
				this.DisplayOnInventory = false;
			}
		}


        /// <summary>
        /// Subclasses decide whether this item may be placed on the given block.
        /// </summary>
        public abstract bool CanYouPlaceOnThis(IAllConstructBlock C);

		public abstract ToolTip GetToolTip();

        public abstract InventoryObjectType GetInventoryObjectType();

    }
}
