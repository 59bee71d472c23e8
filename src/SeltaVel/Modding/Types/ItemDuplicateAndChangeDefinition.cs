/*
 * Defines a mod component that takes an existing item, named by IdToDuplicate, and stores changes
 * to it: scaling factors, inventory placement, optional size and drag data, and mesh, material and
 * mirror replacements. After loading, CalledOnDeserialise falls back to the component's own name
 * when no display name is set, and PostLoadInitiate registers the six references with the linker.
 * GuiEditor draws the editor each time it is called and writes every edit straight back into the
 * properties. Picking a source item copies its inventory placement and description. The size and
 * drag blocks exist only while their toggles are on. A preset button fills the mesh, size, drag
 * and cost scaling from a chosen block geometry.
 */
using System;
using System.ComponentModel;
using SeltaVel.Core.Id;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Helper;
using SeltaVel.Modding.Shapes;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using UnityEngine;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Core.Types;

namespace SeltaVel.Modding.Types
{
	public class ItemDuplicateAndChangeDefinition : ModComponentAbstract
	{
		/// <summary>
		/// The five scaling factors start at 1 and the item starts visible in the inventory. Each
		/// reference is created here so that GuiEditor and PostLoadInitiate can read .Reference or
		/// pass the object on without a null check.
		/// </summary>
		public ItemDuplicateAndChangeDefinition()
		{
			this.CostWeightHealthScaling = 1f;
			this.CostScaling = 1f;
			this.HealthScaling = 1f;
			this.ArmourScaling = 1f;
			this.WeightScaling = 1f;
			this.VolumeScaling = 1f;
			this.DisplayOnInventory = true;
			this.InventoryTabOrVariantId = new ReferenceToComponentId();
			this.MeshReference = new ReferenceToComponentId();
			this.MaterialReference = new ReferenceToComponentId();
			this.IdToDuplicate = new ReferenceToComponentId();
			this.MirrorLaterialFlipReplacementReference = new ReferenceToComponentId();
			this.MirrorVerticalFlipReplacementReference = new ReferenceToComponentId();
		}
		public LocalStringScraped DisplayName
		{
			get;
			set;
		} = new LocalStringScraped("");


		public LocalStringScraped InventoryNameOverride
		{
			get;
			set;
		} = new LocalStringScraped("");
	

		public LocalStringScraped CategoryNameOverride
		{
			get;
			set;
		} = new LocalStringScraped("");

		/// <summary>
		/// The base deserialisation step runs first. If the display name is not worth scraping
		/// after that, the component's own name becomes the English text, so the item still has a
		/// readable name.
		/// </summary>
		protected override void CalledOnDeserialise()
		{
			base.CalledOnDeserialise();
			if (!this.DisplayName.WorthScraping)
			{
				this.DisplayName.ScrapableEnglish = base.ComponentId.Name;
			}
		}

		public ReferenceToComponentId IdToDuplicate { get; set; }

		public ReferenceToComponentId MeshReference { get; set; }

		public ReferenceToComponentId MaterialReference { get; set; }

		public float CostWeightHealthScaling { get; set; }

		public float CostScaling { get; set; }

		public float HealthScaling { get; set; }

		public float ArmourScaling { get; set; }

		public float WeightScaling { get; set; }

		public float VolumeScaling { get; set; }

		public bool change_SizeInfo { get; set; }

		public bool change_DragSettings { get; set; }

		public int InventoryXPosition { get; set; }

		public int InventoryYPosition { get; set; }

		public ReferenceToComponentId InventoryTabOrVariantId { get; set; }

		public bool DisplayOnInventory { get; set; }

		public ReferenceToComponentId MirrorLaterialFlipReplacementReference { get; set; }

		public ReferenceToComponentId MirrorVerticalFlipReplacementReference { get; set; }

		/// <summary>
		/// The GUI picker for "Item to duplicate" calls this. The reference is stored even when the
		/// container has no item with that id. The tab, visibility, description and grid position
		/// are copied only when the lookup succeeds. Any edits the user already made to those
		/// fields are overwritten by that copy.
		/// </summary>
		private void NewItemToCopyFrom(ComponentId id)
		{
			this.IdToDuplicate.Reference = id;
			ItemDefinition itemDefinition = Configured.i.Get<ModificationComponentContainerItem>().Find(id, out bool found);
			if (found)
			{
				this.InventoryTabOrVariantId.Reference = itemDefinition.InventoryTabOrVariantId.Reference;
				this.DisplayOnInventory = itemDefinition.DisplayOnInventory;
				base.Description = itemDefinition.Description;
				this.InventoryXPosition = itemDefinition.InventoryXPosition;
				this.InventoryYPosition = itemDefinition.InventoryYPosition;
			}
		}

		/// <summary>
		/// All six references are handed to the linker after the base step. A new
		/// ReferenceToComponentId property that is not added here is not registered with it.
		/// </summary>
		public override void PostLoadInitiate(ConfigurationManagerComponentLinker linker)
		{
			base.PostLoadInitiate(linker);
			linker.AddReferenceToComponent(this.InventoryTabOrVariantId);
			linker.AddReferenceToComponent(this.MeshReference);
			linker.AddReferenceToComponent(this.MaterialReference);
			linker.AddReferenceToComponent(this.IdToDuplicate);
			linker.AddReferenceToComponent(this.MirrorLaterialFlipReplacementReference);
			linker.AddReferenceToComponent(this.MirrorVerticalFlipReplacementReference);
		}

		public override void GuiEditor()
		{
			// The identifier picker is drawn before the base editor. Its setter replaces this
			// component's own ComponentId, so the tooltip's GUID-pasting case changes which item
			// this definition stands for.
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Identifier", "Identifier", true), this.ComponentId, true, delegate (ComponentId t)
			{
				this.ComponentId = t;
			}, new ToolTip(_locFile.Get("Display_Identifier_Tip", "The unique identifier for the item once it has been duplicated from another item and changed as per your wishes. If you want you can paste a GUID in here for an item if you want to replace that item with this itemDuplicateAndChange.", true), new float?(200f)), null);
			base.GuiEditor();
			this.DisplayName.ScrapableEnglish = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_DisplayName", "Display name", true), this.DisplayName.ScrapableEnglish, new ToolTip(_locFile.Get("Input_DisplayName_Tip", "The display name used throughout the game.", true), new float?(200f)));
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_InventoryDisplayOptions", "Inventory display options", true), new ToolTip(_locFile.Get("Header_InventoryDisplayOptions_Tip", "How this block displays in the inventory", true), new float?(200f)));
			this.InventoryNameOverride.ScrapableEnglish = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_Inventory", "Inventory name override", true), this.InventoryNameOverride.ScrapableEnglish, new ToolTip(_locFile.Get("Input_Inventory_Tip", "The string displayed in the inventory. If left blank the full name will be used. Sometimes inventory names can be shorter than full block names if the context of the inventory page helps to clarify what the block is. An example would be calling a Missile Connector a Connector when it is on a Missile Tab of the inventory", true), new float?(200f)));
			// This setter goes through NewItemToCopyFrom rather than setting the reference
			// directly, so choosing a source item also pulls in its inventory fields. Clearing
			// only empties the reference and leaves the copied fields as they are.
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Item", "Item to duplicate", true), this.IdToDuplicate.Reference, true, delegate (ComponentId t)
			{
				this.NewItemToCopyFrom(t);
			}, new ToolTip(_locFile.Get("Display_Item_Tip", "Set the item you want to duplicate", true), new float?(200f)),  delegate
			{
				this.IdToDuplicate.ClearReference();
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_InventoryTab", "Inventory tab or 'variant' ID", true), this.InventoryTabOrVariantId.Reference, true, delegate (ComponentId t)
			{
				this.InventoryTabOrVariantId.Reference = t;
			}, new ToolTip(_locFile.Get("Display_InventoryTab_Tip", "Paste in the inventory tab's GUID or the GUID of another block so that you can set up a set of 'variants'", true), new float?(200f)),  delegate
			{
				this.InventoryTabOrVariantId.ClearReference();
			});
			// The minus and plus buttons step by 1, and text that fails to parse gives 0. The
			// value is clamped to the inventory's column range: with 10 xPositions the allowed
			// range is 0 to 9. The setter casts to int, which drops any fraction. The inventory is
			// read through LazyLoader on every draw.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_XPosition", "X position (from left)", true), (float)this.InventoryXPosition, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().xPositions - 1)), delegate (float t)
			{
				this.InventoryXPosition = (int)t;
			}, new ToolTip(_locFile.Get("Option_XPosition_Tip", "The left-right position this block will be displayed at in the inventory. 0 is far left.", true), new float?(200f)), false);
			// This works the same way as the X position, but the clamp uses yPositions, so with 6
			// rows the allowed range is 0 to 5.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_YPosition", "Y position (from top)", true), (float)this.InventoryYPosition, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, (float)(LazyLoader.Inventory.Get().yPositions - 1)), delegate (float t)
			{
				this.InventoryYPosition = (int)t;
			}, new ToolTip(_locFile.Get("Option_YPosition_Tip", "The up-down position this block will be displayed at in the inventory. 0 is top row.", true), new float?(200f)), false);
			this.DisplayOnInventory = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_DisplayIn", "Display in the inventory", true), this.DisplayOnInventory, new ToolTip(_locFile.Get("Toggle_DisplayIn_Tip", "Uncheck this to hide, for example, a work in progress block", true), new float?(200f)));
			// All five scaling editors share the same rules. The buttons step by 0.05, failed
			// parsing gives 1, and the result is clamped to between 0.1 and 100. For example, 0.1
			// minus 0.05 gives 0.05, which the clamp raises back to 0.1.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_Cost/Weight/HealthScaling", "Cost/Weight/Health Scaling", true), this.CostWeightHealthScaling, 2, (float t) => t -= 0.05f, (float t) => t += 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0.1f, 100f), delegate (float t)
			{
				this.CostWeightHealthScaling = t;
			}, new ToolTip(_locFile.Get("Option_Cost/Weight/HealthScaling_Tip", "Scale the resource cost / health / weight by a set amount", true), new float?(200f)), false);
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_CostScaling", "Cost Scaling", true), this.CostScaling, 2, (float t) => t -= 0.05f, (float t) => t += 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0.1f, 100f), delegate (float t)
			{
				this.CostScaling = t;
			}, new ToolTip(_locFile.Get("Option_CostScaling_Tip", "Scale the resource cost by a set amount", true), new float?(200f)), false);
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WeightScaling", "Weight Scaling", true), this.WeightScaling, 2, (float t) => t -= 0.05f, (float t) => t += 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0.1f, 100f), delegate (float t)
			{
				this.WeightScaling = t;
			}, new ToolTip(_locFile.Get("Option_WeightScaling_Tip", "Scale the weight by a set amount", true), new float?(200f)), false);
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_HealthScaling", "Health Scaling", true), this.HealthScaling, 2, (float t) => t -= 0.05f, (float t) => t += 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0.1f, 100f), delegate (float t)
			{
				this.HealthScaling = t;
			}, new ToolTip(_locFile.Get("Option_HealthScaling_Tip", "Scale the health by a set amount", true), new float?(200f)), false);
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ArmourScaling", "Armour Scaling", true), this.ArmourScaling, 2, (float t) => t -= 0.05f, (float t) => t += 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0.1f, 100f), delegate (float t)
			{
				this.ArmourScaling = t;
			}, new ToolTip(_locFile.Get("Option_ArmourScaling_Tip", "Scale the armour by a set amount", true), new float?(200f)), false);
			// The container is fetched once here and is used by the size and drag branches and by
			// the preset button below.
			ModificationComponentContainerItem modificationComponentContainerItem = Configured.i.Get<ModificationComponentContainerItem>();
			this.change_SizeInfo = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ChangeSize", "Change Size", true), this.change_SizeInfo, new ToolTip(_locFile.Get("Toggle_ChangeSize_Tip", "Change the size of the block- or info relating to the size", true), new float?(200f)));
			// If SizeInfo is null when the toggle is on, it is seeded from the source item's
			// DeepCopy, or a new object if the source is not found. This overload of Find takes
			// the ReferenceToComponentId itself. Turning the toggle off sets SizeInfo to null, so
			// its edits are lost and switching it back on seeds it again.
			if (this.change_SizeInfo)
			{
				if (this.SizeInfo == null)
				{
					ItemDefinition itemDefinition = modificationComponentContainerItem.Find(this.IdToDuplicate, out bool found);
					if (found)
					{
						this.SizeInfo = itemDefinition.DeepCopy<ItemDefinition>().SizeInfo;
					}
					else
					{
						this.SizeInfo = new ItemDefinitionSize();
					}
				}
				this.SizeInfo.GuiEditor();
			}
			else
			{
				this.SizeInfo = null;
			}
			this.change_DragSettings = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ChangeDrag", "Change Drag", true), this.change_DragSettings, new ToolTip(_locFile.Get("Toggle_ChangeDrag_Tip", "Change the drag of the block- or info relating to the drag", true), new float?(200f)));
			// The drag block follows the same pattern as the size block. If DragSettings is null
			// when the toggle is on, it is seeded from the source item or created new. Turning the
			// toggle off discards it. Its editor is called through GuiEntry rather than GuiEditor.
			if (this.change_DragSettings)
			{
				if (this.DragSettings == null)
				{
					ItemDefinition sourceItem = modificationComponentContainerItem.Find(this.IdToDuplicate, out bool sourceFound);
					if (sourceFound)
					{
						this.DragSettings = sourceItem.DeepCopy<ItemDefinition>().DragSettings;
					}
					else
					{
						this.DragSettings = new ItemDefinitionDrag();
					}
				}
				this.DragSettings.GuiEntry();
			}
			else
			{
				this.DragSettings = null;
			}
			// The label says a blank mesh uses the existing one. The clear delegate empties the
			// reference for that case. The material picker below works the same way.
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Mesh", "Mesh To Use (blank to use existing)", true), this.MeshReference.Reference, true, delegate (ComponentId t)
			{
				this.MeshReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_Mesh_Tip", "Paste in the mesh ID.", true), new float?(200f)), delegate
			{
				this.MeshReference.ClearReference();
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Material", "Material To Use (blank to use existing)", true), this.MaterialReference.Reference, true, delegate (ComponentId t)
			{
				this.MaterialReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_Material_Tip", "Paste in the material ID.", true), new float?(200f)), delegate
			{
				this.MaterialReference.ClearReference();
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_HorizontalMirrorReplacement", "Horizontal Mirror Replacement", true), this.MirrorLaterialFlipReplacementReference.Reference, false, delegate (ComponentId t)
			{
				this.MirrorLaterialFlipReplacementReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_HorizontalMirrorReplacement_Tip", "Paste the GUID of another item in here and when this item is mirrored it will place that item", true), new float?(200f)), delegate
			{
				this.MirrorLaterialFlipReplacementReference.ClearReference();
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_VerticalMirrorReplacement", "Vertical Mirror Replacement", true), this.MirrorVerticalFlipReplacementReference.Reference, false, delegate (ComponentId t)
			{
				this.MirrorVerticalFlipReplacementReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_VerticalMirrorReplacement_Tip", "Paste the GUID of another item in here and when this item is mirrored it will place that item", true), new float?(200f)), delegate
			{
				this.MirrorVerticalFlipReplacementReference.ClearReference();
			});
			// The 40-pixel gap separates the preset section from the reference pickers above it.
			GUILayout.Space(40f);
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_GeometricPresetSelection", "Geometric Preset Selection", true), new ToolTip(_locFile.Get("Header_GeometricPresetSelection_Tip", "Use the following options to set a preset shape", true), new float?(200f)));
			// The chosen geometry is stored in the static ModdingDropDowns.GeometryNowSelected,
			// not on this component. The selection is therefore shared with every other editor
			// that reads it, and it stays after this editor closes.
			ModdingDropDowns.DDM_BlockGeometryForPresets.List((BlockGeometry t) => ModdingDropDowns.GeometryNowSelected == t, delegate (BlockGeometry t)
			{
				ModdingDropDowns.GeometryNowSelected = t;
			}, Array.Empty<GUILayoutOption>());
			// For AdaptiveBuildBlock no preset button is drawn, so only the other geometries can
			// be applied.
			if (ModdingDropDowns.GeometryNowSelected != BlockGeometry.AdaptiveBuildBlock)
			{
				if (MapEditorGuiCommon.StandardButton(_locFile.Format("Button_AssignPresets", "Assign presets for block geometry: {0}", new object[]
				{
					ModdingDropDowns.GeometryNowSelected.ToString()
				}), new ToolTip(_locFile.Get("Button_AssignPresets_Tip", "Sets the mesh, item size, volume factor and drag according to a preset size. Does not set costs or masses.", true), new float?(200f))))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					// The extents, cost and name suffix start at defaults. They are overwritten
					// through the out parameters of ApplyPreset.
					ShapePresets shapePresets = new ShapePresets();
					Vector3i sizePos = default(Vector3i);
					Vector3i sizeNeg = default(Vector3i);
					float customCostBeforeScaling = 0f;
					string customNameSurfixEnglish = null;
					// SizeInfo is only non-null while Change Size is on, and DragSettings is only
					// non-null while Change Drag is on. Either toggle is switched on here if it is
					// off, so the size and drag data exist before the preset is written into them.
					ItemDefinition sourceItem = modificationComponentContainerItem.Find(this.IdToDuplicate, out bool sourceFound);
					if (this.DragSettings == null)
					{
						this.change_DragSettings = true;
						this.DragSettings = sourceFound ? sourceItem.DeepCopy<ItemDefinition>().DragSettings : new ItemDefinitionDrag();
					}
					if (this.SizeInfo == null)
					{
						this.change_SizeInfo = true;
						this.SizeInfo = sourceFound ? sourceItem.DeepCopy<ItemDefinition>().SizeInfo : new ItemDefinitionSize();
					}
					// ApplyPreset receives the mesh reference and the drag settings ensured above.
					// It returns the positive and negative extents and a cost value. The name
					// suffix output is not used further in this method.
					shapePresets.ApplyPreset(ModdingDropDowns.GeometryNowSelected, this.MeshReference, this.DragSettings, out sizePos, out sizeNeg, out customCostBeforeScaling, out customNameSurfixEnglish);
					this.SizeInfo.SizePos = sizePos;
					this.SizeInfo.SizeNeg = sizeNeg;
					// SizeChangedRecalculate runs after both extents are assigned and before
					// ArrayPositionsUsed is read, so the division on the next line sees whatever
					// this call derives from the new extents.
					this.SizeInfo.SizeChangedRecalculate();
					// This divides the preset cost by the number of positions used. For example, a
					// cost of 4 over 4 positions gives a VolumeFactor of 1. The undivided cost
					// also becomes CostWeightHealthScaling, replacing any value set through that
					// editor.
					this.SizeInfo.VolumeFactor = customCostBeforeScaling / this.SizeInfo.ArrayPositionsUsed;
					this.CostWeightHealthScaling = customCostBeforeScaling;
				}
			}
		}

		/// <summary>
		/// This single static localisation file supplies every label and tooltip in this editor,
		/// for all instances.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Modding_Types_ItemDefinition_DupeAndChange");

		/// <summary>
		/// After GuiEditor has run, this field is null whenever change_SizeInfo is off. The preset
		/// button is the one path that turns the toggle on and creates the field in the same step.
		/// </summary>
		public ItemDefinitionSize SizeInfo;

		/// <summary>
		/// This field follows the same null rule as SizeInfo, but tied to change_DragSettings.
		/// </summary>
		public ItemDefinitionDrag DragSettings;
	}
}
