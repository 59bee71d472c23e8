/*
 * Describes one moddable item: its size, attach and support faces, health, armour, weight, radar
 * class, costs and references to meshes, materials, sounds, sub-objects and other items.
 * OnDeserialized moves data from a legacy JSON field, and GuiEditor draws the editor and writes
 * changes straight back into the properties. PostLoadInitiate hands every component reference to
 * the linker. Later lookups resolve those references through `Configured.i` by runtime id.
 * SpawnBlock and the Load*Construct methods create runtime objects by looking up `Code.ClassName`
 * in `PluginLoader`. BuildASimpleRender and GetToolTip share one block cached in `_oneOffClass`,
 * which is built on first use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using SeltaVel.Core;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Helper;
using SeltaVel.Modding.Shapes;
using SeltaVel.Modding.Types.Helpful;
using SeltaVel.Modding.Ui;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.ObjViewer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Special.PopUps.Internal;
using SeltaVel.Ui.Tips;
using SeltaVel.PlayerProfiles;
using Newtonsoft.Json;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Modding.Types
{
	/// <summary>
	/// Inherits inventory data such as Cost, Unlock, IconReference and DisplayName, and adds the
	/// block-specific data, the editor UI and the factories. Some of these factories return null
	/// for item types they do not handle.
	/// </summary>
	public class ItemDefinition : InventoryItemBaseClass, IItemToDisplay
	{

		/// <summary>
		/// Shared by every instance; each Get or Format call passes a key plus English fallback
		/// text, so a missing translation still shows readable text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Modding_Types_ItemDefinition");
    
		/// <summary>
		/// Holds the block that GetOneOffSemiConstructedClass builds on first use, for tooltips and
		/// previews. It is excluded from JSON so the cache never reaches saved data.
		/// </summary>
		[JsonIgnore]
		private Block _oneOffClass;

		public SoundClipReferencecCollection Sounds { get; set; }

		public CollectionOfSubObjectReferences SubObjects { get; set; }

		public ReferenceToComponentId MeshReference { get; set; }

		public ReferenceToComponentId MaterialReference { get; set; }

		/// <summary>
		/// Created at declaration rather than in the constructor, so it is non-null even on paths
		/// that skip the constructor body.
		/// </summary>
		public ReferenceToComponentId ActiveBlockLink { get; set; } = new ReferenceToComponentId();

		/// <summary>
		/// Sets defaults so a new item is complete before any editing. It gets empty references,
		/// weight 0.01, health 100, armour 4, gray low-detail colour and a regular radar material.
		/// Objects that JSON later supplies replace these defaults.
		/// </summary>
		public ItemDefinition()
		{
			ItemType = enumItemType.block;
			base.ComponentId.Name = "New Item";
			AttachDirections = new DirectionalChoices();
			SupportDirections = new DirectionalChoices();
			Weight = 0.01f;
			Health = 100f;
			ArmourClass = 4f;
			ExtraSettings = new ItemDefinitionExtraSettings();
			DragSettings = new ItemDefinitionDrag();
			MirrorLaterialFlipReplacementReference = new ReferenceToComponentId();
			MirrorVerticalFlipReplacementReference = new ReferenceToComponentId();
			MeshReference = new ReferenceToComponentId();
			MaterialReference = new ReferenceToComponentId();
			Code = new ItemCodeDefinition();
			SizeInfo = new ItemDefinitionSize();
			SubObjects = new CollectionOfSubObjectReferences();
			Sounds = new SoundClipReferencecCollection();
			LowLevelOfDetailColor = Color.gray;
			eRadarCrossSection = RadarCrossSection.RegularMaterial;
		}

		public ReferenceToComponentId MirrorLaterialFlipReplacementReference { get; set; }

		public ReferenceToComponentId MirrorVerticalFlipReplacementReference { get; set; }
		
		public ItemDefinitionSize SizeInfo { get; set; }

		public DirectionalChoices AttachDirections { get; set; }

		public DirectionalChoices SupportDirections { get; set; }

		/// <summary>
		/// Read only from old JSON: Json.NET fills this private setter because of JsonProperty, and
		/// OnDeserialized then moves the data into AttachDirections.
		/// </summary>
		[Obsolete("Use AttachDirections instead")]
		[JsonProperty]
		private DirectionalChoices AllowAttachingDirections { get; set; }

		/// <summary>
		/// Runs after Json.NET has filled the properties. It merges the legacy attach field into
		/// AttachDirections, or adopts it when AttachDirections was absent. It also makes sure
		/// SupportDirections exists.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			// When both fields came from JSON, the legacy choices are merged in and the field is
			// cleared, so a later save stores them only under AttachDirections.
			if (AttachDirections != null)
			{
				AttachDirections.Union(AllowAttachingDirections);
				AllowAttachingDirections = null;
			}
			else
			{
				// AttachDirections was missing, so the legacy object is taken over as it stands;
				// if both are missing this leaves AttachDirections null.
				AttachDirections = AllowAttachingDirections;
			}

			if (SupportDirections == null)
			{
				SupportDirections = new DirectionalChoices();
			}
		}

		public float Weight { get; set; }
		
		public float Health { get; set; }

		public float ArmourClass { get; set; }
		
		public RadarCrossSection eRadarCrossSection { get; set; }
		
		/// <summary>
		/// Scales the enum's integer value down by 1000; an enum value of 500, for example, would
		/// yield 0.5.
		/// </summary>
		public float RadarRelativeCrossSection => (int)eRadarCrossSection / 1000f;

		public ItemDefinitionExtraSettings ExtraSettings { get; set; }

		public ItemDefinitionDrag DragSettings { get; set; }

		public ItemCodeDefinition Code { get; set; }
		
		public enumItemType ItemType { get; set; }

		public Color LowLevelOfDetailColor { get; set; }

		/// <summary>
		/// Returns Vectors.Max applied to SizeInfo.Dimensions.
		/// </summary>
		public float GetMaximumDimension()
		{
			return Vectors.Max(SizeInfo.Dimensions);
		}

		public override InventoryObjectType GetInventoryObjectType()
		{
			return InventoryObjectType.Item;
		}

		/// <summary>
		/// Reports separately whether a face in direction dir can attach to neighbours and whether
		/// it can support them. Both come from the two DirectionalChoices sets.
		/// </summary>
		public void IsDirectionAccessibleSupported(Vector3i dir, out bool accessible, out bool supported)
		{
			accessible = AttachDirections.Check(dir);
			supported = SupportDirections.Check(dir);
		}

		public override string ToString()
		{
			return DisplayName.ToString();
		}

		/// <summary>
		/// Delegates the placement test on construct C to ExtraSettings.
		/// </summary>
		public override bool CanYouPlaceOnThis(IAllConstructBlock C)
		{
			return ExtraSettings.CanYouPlaceOnThis(C);
		}

		/// <summary>
		/// After the base copy, each component reference on the copy gets this item's Reference
		/// value. The copy keeps its own reference objects while pointing at the same targets.
		/// </summary>
		public override T DeepCopy<T>()
		{
			T copy = base.DeepCopy<T>();
			ItemDefinition item = (object)copy as ItemDefinition;
			item.HelpPageIdentifierReference.Reference = HelpPageIdentifierReference.Reference;
			item.MaterialReference.Reference = MaterialReference.Reference;
			item.MeshReference.Reference = MeshReference.Reference;
			item.MirrorLaterialFlipReplacementReference.Reference = MirrorLaterialFlipReplacementReference.Reference;
			item.MirrorVerticalFlipReplacementReference.Reference = MirrorVerticalFlipReplacementReference.Reference;
			item.Code.GroupConnectionInfo.BlockGroupReference.Reference = Code.GroupConnectionInfo.BlockGroupReference.Reference;
			item.IconReference.Reference = IconReference.Reference;
			item.InventoryTabOrVariantId.Reference = InventoryTabOrVariantId.Reference;
			item.ActiveBlockLink.Reference = ActiveBlockLink.Reference;
			// Indexes the copy's lists with this item's counts, so the copy must already hold at
			// least as many sub-objects and sounds.
			for (int i = 0; i < SubObjects.SubObjectCount; i++)
			{
				item.SubObjects.SubObjects[i].ObjectReference.Reference = SubObjects.SubObjects[i].ObjectReference.Reference;
			}
			for (int i = 0; i < Sounds.SoundCount; i++)
			{
				item.Sounds.Sounds[i].SoundReference.Reference = Sounds.Sounds[i].SoundReference.Reference;
			}
			return copy;
		}

		/// <summary>
		/// Builds a new item by hand instead of through the base copy. Scalar values are assigned
		/// directly; nested settings are copied through Copy() where they exist and stay null when
		/// the source is null.
		/// </summary>
		public ItemDefinition FastDeepCopy()
		{
			ItemDefinition copy = new ItemDefinition
			{
				InventoryNameOverride = InventoryNameOverride,
				InventoryCategoryNameOverride = InventoryCategoryNameOverride,
				DisplayOnInventory = DisplayOnInventory,
				IconReference = IconReference?.Copy(),
				Complexity = Complexity,
				Unlock = Unlock?.Copy(),
				HelpPageIdentifierReference = HelpPageIdentifierReference?.Copy(),
				ActiveBlockLink = ActiveBlockLink?.Copy(),
				ExternalLink = ExternalLink?.Copy(),
				Cost = Cost?.Copy(),
				Sounds = Sounds?.Copy(),
				SubObjects = SubObjects?.Copy(),
				MeshReference = MeshReference?.Copy(),
				MaterialReference = MaterialReference?.Copy(),
				SizeInfo = SizeInfo?.Copy(),
				AttachDirections = AttachDirections?.Copy(),
				SupportDirections = SupportDirections?.Copy(),
				Weight = Weight,
				Health = Health,
				ArmourClass = ArmourClass,
				eRadarCrossSection = eRadarCrossSection,
				ExtraSettings = ExtraSettings?.Copy(),
				DragSettings = DragSettings?.Copy(),
				Code = Code?.Copy(),
				ItemType = ItemType,
				LowLevelOfDetailColor = LowLevelOfDetailColor,
				ReleaseInFeature = ReleaseInFeature
			};
			// These assignments replace the copies made in the initializer with this item's own
			// objects. The new item therefore shares these reference objects, and editing one
			// through either item shows in both.
			copy.HelpPageIdentifierReference = HelpPageIdentifierReference;
			copy.MaterialReference = MaterialReference;
			copy.MeshReference = MeshReference;
			copy.MirrorLaterialFlipReplacementReference = MirrorLaterialFlipReplacementReference;
			copy.MirrorVerticalFlipReplacementReference = MirrorVerticalFlipReplacementReference;
			copy.Code.GroupConnectionInfo.BlockGroupReference = Code.GroupConnectionInfo.BlockGroupReference;
			copy.ActiveBlockLink = ActiveBlockLink;
			return copy;
		}

		/// <summary>
		/// Immediate-mode GUI drawn on every GUI pass. Each control reads the current value and
		/// writes edits back through a setter lambda or its return value, so the order of calls is
		/// the on-screen layout order.
		/// </summary>
		public override void GuiEditor()
		{
			// Shows this item's own identifier; it passes null for both the setter and the clear
			// callback.
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Identifier", "Identifier"), base.ComponentId, true, null, new ToolTip(_locFile.Get("Display_Identifier_Tip", "The unique identifier for this block"), 200f), null);
			base.GuiEditor();
			// The first lambda marks which entry is selected and the second stores the user's
			// choice.
			ModdingDropDownsFtd.DDM_ItemType.List((enumItemType t) => ItemType == t, delegate(enumItemType t)
			{
				ItemType = t;
			}, new GUILayoutOption[0]);

			// Lets the user paste a material id; the last callback clears the reference.
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Material", "Material To Use"), MaterialReference.Reference, true, delegate(ComponentId t)
			{
				MaterialReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_Material_Tip", "Paste in the material ID."), 200f), delegate()
			{
				MaterialReference.ClearReference();
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_Mesh", "Mesh To Use"), MeshReference.Reference, true, delegate(ComponentId t)
			{
				MeshReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_Mesh_Tip", "Paste in the mesh ID."), 200f), delegate()
			{
				MeshReference.ClearReference();
			});
			// The lambdas step the cost by 5, clamp it to 0–100000, and give 30 to ReturnIfSuccess
			// for typed input. For example, 99998 + 5 clamps to 100000.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MaterialCost", "Material Cost"), Cost.Material, 2, (float t) => t - 5f, (float t) => t + 5f, (StringToNumConversion s) => s.ReturnIfSuccess(30f), (float t) => Mathf.Clamp(t, 0f, 100000f), delegate(float t)
			{
				Cost.Material = t;
			}, new ToolTip(_locFile.Get("Option_MaterialCost_Tip", "The material cost of this item"), 200f), false);
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_ChangingBlockPlacingSurfaces", "Changing block placing surfaces"), new ToolTip(_locFile.Get("Header_ChangingBlockPlacingSurfaces_Tip", "The surfaces on which this block can connect to the other blocks in the vehicle in order to be placed"), 200f));
			AttachDirections.GuiEditor(_locFile.Get("GUI_AnotherBlockInIn", "{0} surfaces can connect to other blocks"));
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_ChangingSupportSurfaces", "Changing support surfaces"), new ToolTip(_locFile.Get("Header_ChangingSupportSurfaces_Tip", "Support surfaces enables attachment ignoring the attached block's restrictions."), 200f));
			SupportDirections.GuiEditor(_locFile.Get("GUI_SupportOtherBlocks", "{0} surfaces can support other blocks"));
			// Runs on every pass after both editors, so each support face is merged into the
			// attach faces whatever the user unticks in the attach editor.
			AttachDirections.Union(SupportDirections);
			// Weight steps by 0.01 with three decimals and is clamped to 0.001–100; 30 is passed
			// to ReturnIfSuccess for the cost, and 0.01 for the weight.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_Weight", "Weight"), Weight, 3, (float t) => t - 0.01f, (float t) => t + 0.01f, (StringToNumConversion s) => s.ReturnIfSuccess(0.01f), (float t) => Mathf.Clamp(t, 0.001f, 100f), delegate(float t)
			{
				Weight = t;
			}, new ToolTip(_locFile.Get("Option_Weight_Tip", "The weight of the block."), 200f), false);
			// Health steps by 5 and clamps to 1–100000, so it can never reach zero through this
			// editor.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_Health", "Health"), Health, 0, (float t) => t - 5f, (float t) => t + 5f, (StringToNumConversion s) => s.ReturnIfSuccess(100f), (float t) => Mathf.Clamp(t, 1f, 100000f), delegate(float t)
			{
				Health = t;
			}, new ToolTip(_locFile.Get("Option_Health_Tip", "The health of the block."), 200f), false);
			// Armour class steps by 1 within 1–100; the parse fallback matches the constructor
			// default of 4.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ArmourClass", "Armour Class"), ArmourClass, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(4f), (float t) => Mathf.Clamp(t, 1f, 100f), delegate(float t)
			{
				ArmourClass = t;
			}, new ToolTip(_locFile.Get("Option_ArmourClass_Tip", "The armour class of the block."), 200f), false);
			ModdingDropDownsFtd.DDM_RadarCrossSection.List((RadarCrossSection t) => eRadarCrossSection == t, delegate(RadarCrossSection t)
			{
				eRadarCrossSection = t;
			}, new GUILayoutOption[0]);
			// Because of short-circuit evaluation, the button is drawn only when the referenced
			// mesh exists, so GetMesh below finds it.
			if (HasMesh() && MapEditorGuiCommon.StandardButton(_locFile.Get("Button_CalcRadar", "Calc radar from mesh"), new ToolTip(_locFile.Get("Button_CalcRadar_Tip", "Calculate the average radar return from the mesh"), 200f)))
			{
				Mesh mesh = GetMesh();
				new RadarReturnMeasurement(mesh).MeasureAverageReturn();
			}
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_ExtendedOptions", "Extended Options"), new ToolTip(_locFile.Get("Header_ExtendedOptions_Tip", "Press the toggle button below to allow the edit of the extended options"), 200f));
			// Each toggle returns the new state, which is stored straight back; the
			// ViewTheseOptions flags only control which blocks of controls are drawn.
			ExtraSettings.ViewTheseOptions = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ViewExtraSettings", "View  extra settings"), ExtraSettings.ViewTheseOptions, new ToolTip(_locFile.Get("Toggle_ViewExtraSettings_Tip", "Toggle the viewing of extra options"), 200f));
			if (ExtraSettings.ViewTheseOptions)
			{
				ModdingDropDownsFtd.DDM_ExplosionSize.List((enumBlockExplosion t) => ExtraSettings.ExplosionOnDeath == t, delegate(enumBlockExplosion t)
				{
					ExtraSettings.ExplosionOnDeath = t;
				}, new GUILayoutOption[0]);
				ExtraSettings.WaterTight = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_WaterTight", "Water tight"), ExtraSettings.WaterTight, new ToolTip(_locFile.Get("Toggle_WaterTight_Tip", "Water tight blocks create sealed spaces in which air pumps can operate."), 200f));
				ExtraSettings.BlockPathfinding = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_BlockPathfinding", "Block pathfinding"), ExtraSettings.BlockPathfinding, new ToolTip(_locFile.Get("Toggle_BlockPathfinding_Tip", "All blocks with the exception of doors currently block pathfinding. NPCs and repair bots can pathfind and move through doors."), 200f));
				ExtraSettings.ViewMeshWhenPlacing = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ViewMesh", "View mesh when placing"), ExtraSettings.ViewMeshWhenPlacing, new ToolTip(_locFile.Get("Toggle_ViewMesh_Tip", "View the mesh of the block, not a cube, when placing the block."), 200f));
				ExtraSettings.LocalRotationToForward = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_PointForward", "Always point forward"), ExtraSettings.LocalRotationToForward, new ToolTip(_locFile.Get("Toggle_PointForward_Tip", "Always point the block forwards on the vehicle."), 200f));
				ExtraSettings.PlaceableOnFortress = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_PlaceableOnSkyFortress", "Placeable on sky fortress"), ExtraSettings.PlaceableOnFortress, new ToolTip(_locFile.Get("Toggle_PlaceableOnSkyFortress_Tip", "Allow or disallow placement on a fortress."), 200f));
				ExtraSettings.PlaceableOnStructure = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_PlaceableOnStructure", "Placeable on structure"), ExtraSettings.PlaceableOnStructure, new ToolTip(_locFile.Get("Toggle_PlaceableOnStructure_Tip", "Allow or disallow placement on a structure."), 200f));
				ExtraSettings.PlaceableOnVehicle = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_PlaceableOnVehicle", "Placeable on vehicle"), ExtraSettings.PlaceableOnVehicle, new ToolTip(_locFile.Get("Toggle_PlaceableOnVehicle_Tip", "Allow or disallow placement on a vehicle."), 200f));
				// A three-way YesNo drop-down rather than a bool toggle, unlike the other
				// placement switches.
				ModdingDropDownsFtd.DDM_YesNoDepends.List((YesNo t) => ExtraSettings.PlaceableOnSubConstructable == t, delegate(YesNo t)
				{
					ExtraSettings.PlaceableOnSubConstructable = t;
				}, new GUILayoutOption[0]);
				ExtraSettings.AutomaticallyGenerateCollider = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_AutomaticallyGenerate", "Automatically generate a collider"), ExtraSettings.AutomaticallyGenerateCollider, new ToolTip(_locFile.Get("Toggle_AutomaticallyGenerate_Tip", "The game generates colliders to cover all the blocks where this is ticked."), 200f));
				ExtraSettings.StructuralComponent = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_StructuralComponent", "Structural component?"), ExtraSettings.StructuralComponent, new ToolTip(_locFile.Get("Toggle_StructuralComponent_Tip", "Structural components increase Armour Class when stacked."), 200f));
				ExtraSettings.CreateListOfTheseBlocks = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ListInEntireBlockCatalogue", "List these in the EntireBlockCatalogue?"), ExtraSettings.CreateListOfTheseBlocks, new ToolTip(_locFile.Get("Toggle_ListInEntireBlockCatalogue_Tip", "MainConstruct.iBlockTypeStorage.EntireBlockCatalogue and GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.EntireBlockCatalogue will keep a record of all blocks of this type that are placed if you tick this box"), 200f));
				ExtraSettings.UseCustomName = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_CustomizableName", "Use a customizable name?"), ExtraSettings.UseCustomName, new ToolTip(_locFile.Get("Toggle_CustomizableName_Tip", "Using the 'Block naming' skill, it will be possible to change the name of the block"), 200f));
				ExtraSettings.UseALowLodRender = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_LowerLevelOfDetail", "Render at a lower level of detail when available."), ExtraSettings.UseALowLodRender, new ToolTip(_locFile.Get("Toggle_LowerLevelOfDetail_Tip", "Disable this for barrels and other things which are NOT part of the normal render process"), 200f));
				ExtraSettings.RenderInImportantView = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ImportantComponentView", "Show in 'important component view'"), ExtraSettings.RenderInImportantView, new ToolTip(_locFile.Get("Toggle_ImportantComponentView_Tip", "Build mode has a setting to display only 'important components'. Toggle this true to display in that mode."), 200f));
				ExtraSettings.AllowsExhaust = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_Exhaust", "Allows exhausts to go through"), ExtraSettings.AllowsExhaust, new ToolTip(_locFile.Get("Toggle_Exhaust_Tip", "If this is true it will not block exhausts."), 200f));
				ExtraSettings.AllowsVisibleBandTransmission = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_VisibleBandTransmission", "Allows visible band transmission"), ExtraSettings.AllowsVisibleBandTransmission, new ToolTip(_locFile.Get("Toggle_VisibleBandTransmission_Tip", "If this is true it will not obscure the view of visible band sensors."), 200f));
				ExtraSettings.AllowsIrBandTransmission = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_IrBandTransmission", "Allows IR band transmission"), ExtraSettings.AllowsIrBandTransmission, new ToolTip(_locFile.Get("Toggle_IrBandTransmission_Tip", "If this is true it will not obscure the view of IR band sensors."), 200f));
				ExtraSettings.AllowsRadarBandTransmission = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_RadarBandTransmission", "Allows radar band transmission"), ExtraSettings.AllowsRadarBandTransmission, new ToolTip(_locFile.Get("Toggle_RadarBandTransmission_Tip", "If this is true it will not obscure the view of radar band sensors."), 200f));
				ExtraSettings.AllowsSonarBandTransmission = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_SonarBandTransmission", "Allows sonar band transmission"), ExtraSettings.AllowsSonarBandTransmission, new ToolTip(_locFile.Get("Toggle_SonarBandTransmission_Tip", "If this is true it will not obscure the view of sonar band sensors."), 200f));
				// The EMP values step by 0.05 within 0–10; resistivity below steps by 1 within
				// 0–1000.
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_EmpSusceptability", "Emp Susceptability"), ExtraSettings.EmpSusceptibility, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
				{
					ExtraSettings.EmpSusceptibility = t;
				}, new ToolTip(_locFile.Get("Option_EmpSusceptability_Tip", "The EMP susceptability determines how much of the EMP strike this block can be damaged by."), 200f), false);
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_EmpDamageFactor", "Emp Damage Factor"), ExtraSettings.EmpDamageFactor, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
				{
					ExtraSettings.EmpDamageFactor = t;
				}, new ToolTip(_locFile.Get("Option_EmpDamageFactor_Tip", "The EMP Damage factor allows you to make a protective block by setting susceptability high and damage factor low. The block will drain EMP but take small damage.."), 200f), false);
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_EmpResistivity", "Emp Resistivity"), ExtraSettings.EmpResistivity, 1, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(2f), (float t) => Mathf.Clamp(t, 0f, 1000f), delegate(float t)
				{
					ExtraSettings.EmpResistivity = t;
				}, new ToolTip(_locFile.Get("Option_EmpResistivity_Tip", "The EMP Resistivity drains EMP potential as the EMP moves through the block. The block takes no damage from this. Wood has high resistivity."), 200f), false);
				// Fraction of damage per metre of HEAT penetration, stepped by 0.05 and clamped to
				// 0–10.
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_HeatDamage", "HEAT Damage"), ExtraSettings.FractionHeatDamagePerMeterPenetration, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(0.05f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
				{
					ExtraSettings.FractionHeatDamagePerMeterPenetration = t;
				}, new ToolTip(_locFile.Get("Option_HeatDamage_Tip", "The damage taken when a HEAT jet moves through the block."), 200f), false);
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_DefaultDragModifiersHelperTool", "Default drag modifiers helper tool"), new ToolTip(_locFile.Get("Header_DefaultDragModifiersHelperTool_Tip", "Apply default drag for common geometries using the tool below"), 200f));

			}
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_DragOptions", "Drag Options"), new ToolTip(_locFile.Get("Header_DragOptions_Tip", "Press the toggle button below to allow the edit of the drag options"), 200f));
			DragSettings.ViewTheseOptions = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_ViewDragSettings", "View drag settings"), DragSettings.ViewTheseOptions, new ToolTip(_locFile.Get("Toggle_ViewDragSettings_Tip", "Toggle the viewing of drag options"), 200f));
			if (DragSettings.ViewTheseOptions)
			{
				// The drag, code and size editors are drawn only while their own view flag is on.
				DragSettings.GuiEntry();
			}
			// Mirror replacements hold ids of other items; GetMirroredItem swaps to them when the
			// block is mirrored.
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_HorizontalMirrorReplacement", "Horizontal Mirror Replacement"), MirrorLaterialFlipReplacementReference.Reference, false, delegate(ComponentId t)
			{
				MirrorLaterialFlipReplacementReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_HorizontalMirrorReplacement_Tip", "Paste the GUID of another item in here and when this item is mirrored it will place that item"), 200f), delegate()
			{
				MirrorLaterialFlipReplacementReference.ClearReference();
			});
			MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_VerticalMirrorReplacement", "Vertical Mirror Replacement"), MirrorVerticalFlipReplacementReference.Reference, false, delegate(ComponentId t)
			{
				MirrorVerticalFlipReplacementReference.Reference = t;
			}, new ToolTip(_locFile.Get("Display_VerticalMirrorReplacement_Tip", "Paste the GUID of another item in here and when this item is mirrored it will place that item"), 200f), delegate()
			{
				MirrorVerticalFlipReplacementReference.ClearReference();
			});
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_BlockGroupOptions", "Coding and block group options"), new ToolTip(_locFile.Get("Header_BlockGroupOptions_Tip", "Show tweakable variables and things relating to block groups"), 200f));
			Code.ViewTheseOptions = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_Show", "Show these values"), Code.ViewTheseOptions, new ToolTip(_locFile.Get("Toggle_Show_Tip", "Display the code and block group options"), 200f));
			if (Code.ViewTheseOptions)
			{
				Code.GuiEditor();
			}
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_ItemSizeInformation", "Item size information"), new ToolTip(_locFile.Get("Header_ItemSizeInformation_Tip", "Show item size"), 200f));
			SizeInfo.ViewTheseOptions = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_Show", "Show these values"), SizeInfo.ViewTheseOptions, new ToolTip(_locFile.Get("Toggle_Show_Tip2", "Show item size editing options"), 200f));
			if (SizeInfo.ViewTheseOptions)
			{
				SizeInfo.GuiEditor();
			}
			// Opens a preview window for this item when the button is pressed.
			if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_PreviewThisItem", "Preview this item"), new ToolTip(_locFile.Get("Button_PreviewThisItem_Tip", "Creates and renders this item"), 200f)))
			{
				new ItemPreviewer().ActivateGui(this, GuiActivateType.ShowOnLayers);
			}
			// The sound and sub-object collections draw their own editors.
			Sounds.GuiEntry();
			SubObjects.GuiEntry();
			// Returns true when clicked; the popup later writes the chosen colour through its
			// callback, outside this pass.
			if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_LowLevelOfDetailColor", "Low Level of Detail (LOD) Color"), new ToolTip(_locFile.Get("Button_LowLevelOfDetailColor_Tip", "Pick the base color for rendering at a low level of detail"), 200f), LowLevelOfDetailColor, false, new GUILayoutOption[0]))
			{
				GuiPopUp.Instance.Add(new PopupColor(_locFile.Get("Popup_HighlightColor", "Highlight color"), LowLevelOfDetailColor, delegate(Color c)
				{
					LowLevelOfDetailColor = c;
				}, false, null)
				{
					DispCopyPasteButtons = true
				});
			}
			GUILayout.Space(40f);
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_GeometricPresetSelection", "Geometric Preset Selection"), new ToolTip(_locFile.Get("Header_GeometricPresetSelection_Tip", "Use the following options to set a preset shape"), 200f));
			// The selected geometry lives in a static on ModdingDropDowns, so it is shared by
			// every item editor rather than stored on this item.
			ModdingDropDowns.DDM_BlockGeometryForPresets.List((BlockGeometry t) => ModdingDropDowns.GeometryNowSelected == t, delegate(BlockGeometry t)
			{
				ModdingDropDowns.GeometryNowSelected = t;
			}, new GUILayoutOption[0]);
			// The assign button appears only for a non-custom geometry; it overwrites mesh, drag,
			// size, volume factor and possibly the class name.
			if (ModdingDropDowns.GeometryNowSelected != BlockGeometry.Custom && MapEditorGuiCommon.StandardButton(_locFile.Format("Button_AssignPresets", "Assign presets for block geometry: {0}", ModdingDropDowns.GeometryNowSelected.ToString()), new ToolTip(_locFile.Get("Button_AssignPresets_Tip", "Sets the mesh, item size, volume factor and drag according to a preset size. Does not set costs or masses."), 200f)))
			{
				GUISoundManager.GetSingleton().PlayBeep();
				Vector3i sizePos = default(Vector3i);
				Vector3i sizeNeg = default(Vector3i);
				float volumeFactor = 0f;
				string magicClassname = null;
				// ApplyPreset writes the mesh reference and drag settings directly and returns
				// sizes, total volume factor and an optional class name through out parameters.
				new ShapePresets().ApplyPreset(ModdingDropDowns.GeometryNowSelected, MeshReference, DragSettings, out sizePos, out sizeNeg, out volumeFactor, out magicClassname);
				// The class name is replaced only when the preset supplies one, so custom code
				// names survive presets that do not need one.
				if (!string.IsNullOrEmpty(magicClassname))
				{
					Code.ClassName = magicClassname;
				}
				SizeInfo.SizeNeg = sizeNeg;
				SizeInfo.SizePos = sizePos;
				// Recalculation must run before the division so ArrayPositionsUsed matches the new
				// extents. For example, a preset volume of 2 over 4 positions stores 0.5 per
				// position.
				SizeInfo.SizeChangedRecalculate();
				SizeInfo.VolumeFactor = volumeFactor / SizeInfo.ArrayPositionsUsed;
			}
			// Only subconstructable items show the active-block link that LoadSubConstruct-based
			// objects use.
			if (ItemType == enumItemType.subconstructable)
			{
				MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_ActiveBlock", "Active block link"), ActiveBlockLink.Reference, true, delegate(ComponentId t)
				{
					ActiveBlockLink.Reference = t;
				}, new ToolTip(_locFile.Get("Display_ActiveBlock_Tip", "Paste in the active block identifier so the subconstruct knows which block to spawn."), 200f), delegate()
				{
					ActiveBlockLink.ClearReference();
				});
			}
		}

		/// <summary>
		/// Passes each component reference this class adds to the linker after loading, after the
		/// base class has handled its own. Sub-object and sound references are included one by one.
		/// </summary>
		public override void PostLoadInitiate(ConfigurationManagerComponentLinker linker)
		{
			base.PostLoadInitiate(linker);
			linker.AddReferenceToComponent(HelpPageIdentifierReference);
			linker.AddReferenceToComponent(Code.GroupConnectionInfo.BlockGroupReference);
			linker.AddReferenceToComponent(MirrorLaterialFlipReplacementReference);
			linker.AddReferenceToComponent(MirrorVerticalFlipReplacementReference);
			linker.AddReferenceToComponent(MeshReference);
			linker.AddReferenceToComponent(MaterialReference);
			linker.AddReferenceToComponent(ActiveBlockLink);
			foreach (SubObjectReference reference in SubObjects.SubObjects)
			{
				linker.AddReferenceToComponent(reference.ObjectReference);
			}

			foreach (SoundClipReference soundReference in Sounds.Sounds)
			{
				linker.AddReferenceToComponent(soundReference.SoundReference);
			}
		}
		/// <summary>
		/// Returns the registered block class for Code.ClassName, or null when the name is empty or
		/// not registered.
		/// </summary>
		public Type GetBlockClassType()
		{
			if (string.IsNullOrEmpty(Code.ClassName)) return null;
			if (!PluginLoader.Instance.Classes.Blocks.TryGetValue(Code.ClassName, out Type value)) return null;
			return value;
		}
        
		/// <summary>
		/// Creates a runtime block for block and subconstructableActiveBlock items; any other item
		/// type yields null.
		/// </summary>
		public Block SpawnBlock()
		{
			if (ItemType == enumItemType.block || ItemType == enumItemType.subconstructableActiveBlock)
			{
				Block block;
				// Uses a plain Block when no class name is set.
				if (string.IsNullOrEmpty(Code.ClassName))
				{
					block = new Block();
				}
				else
				{
					// An unknown class name is logged and falls back to a plain Block rather than
					// failing.
					if (!PluginLoader.Instance.Classes.Blocks.TryGetValue(Code.ClassName, out Type value))
					{
						AdvLogger.LogError($"Could not find block class {Code.ClassName}!  Check ClassName for Block {base.ComponentId.Name}!");
						block = new Block();
					}
					else
					{
						block = (Block)Activator.CreateInstance(value);
						// A block that reports ReleaseLocked is discarded and replaced with a
						// plain Block.
						if (block.ReleaseLocked())
						{
							block = new Block();
						}
					}
				}
				// The mesh is applied only when the configuration exists and the referenced mesh
				// has geometry; otherwise the block keeps its default.
				if (Configured.i != null)
				{
					MeshDefinition meshDefinition = Configured.i.Meshes.FindUsingTheRuntimeId(MeshReference.Reference.RuntimeId, out _);
					if (meshDefinition != null && meshDefinition.SafeMesh.HasMesh)
					{
						block.ChunkStuff.SetMesh(meshDefinition.SafeMesh, false);
					}
				}
				// The definition is attached before ItemSet is called, so ItemSet can read it.
				block.item = this;
				block.ItemSet();
				return block;
			}
			return null;
		}
		/// <summary>
		/// Creates a construct of the type named by Code.ClassName and returns null after logging
		/// when the name is not registered.
		/// </summary>
		public AllConstruct LoadAllConstruct(Force force, Vector3 P, Quaternion R, CreatorDetails details)
		{
			if (!PluginLoader.Instance.Classes.AllTypes.TryGetValue(Code.ClassName, out Type value))
			{
				AdvLogger.LogError($"Could not find construct class {Code.ClassName}!  Check ClassName for item definition {base.ComponentId.Name}!");
				return null;
			}
			// The cast throws if the registered type is not an AllConstruct.
			AllConstruct allConstruct = (AllConstruct)Activator.CreateInstance(value);
			IGlobalPosition globalPosition;
			// P and R are used only in unit tests. Otherwise the position is linked to a transform
			// and the arguments are ignored in this method.
			if (Constants.Get.IsUnitTesting)
			{
				globalPosition = new PermanentGlobalPosition(PlanetList.MainFrame, P, R);
			}
			else
			{
				globalPosition = new GlobalPositionLinkableToTransform(PlanetList.MainFrame);
			}
			allConstruct.CONSTRUCT(force, globalPosition, details);
			allConstruct.Item = this;
			allConstruct.ItemSet();
			return allConstruct;
		}
		/// <summary>
		/// Same creation path as LoadAllConstruct, except that P and R are also written to the game
		/// object's position after ItemSet, in every mode.
		/// </summary>
		public MainConstruct LoadConstruct(Force force, Vector3 P, Quaternion R, CreatorDetails details)
		{
			if (!PluginLoader.Instance.Classes.AllTypes.TryGetValue(Code.ClassName, out Type value))
			{
				AdvLogger.LogError($"Could not find construct class {Code.ClassName}!  Check ClassName for item definition {base.ComponentId.Name}!");
				return null;
			}
			MainConstruct mainConstruct = (MainConstruct)Activator.CreateInstance(value);
			IGlobalPosition globalPosition;
			if (Constants.Get.IsUnitTesting)
			{
				globalPosition = new PermanentGlobalPosition(PlanetList.MainFrame, P, R);
			}
			else
			{
				globalPosition = new GlobalPositionLinkableToTransform(PlanetList.MainFrame);
			}
			mainConstruct.CONSTRUCT(force, globalPosition, details);
			mainConstruct.Item = this;
			mainConstruct.ItemSet();
			mainConstruct.GameObject.GlobalPosition.Position = P;
			mainConstruct.GameObject.GlobalPosition.Rotation = R;
			return mainConstruct;
		}
		/// <summary>
		/// Creates a sub-construct with no force and a transform-linked position; the same rules
		/// for the class name apply.
		/// </summary>
		public SubConstruct LoadSubConstruct(CreatorDetails details)
		{
			if (!PluginLoader.Instance.Classes.AllTypes.TryGetValue(Code.ClassName, out Type value))
			{
				AdvLogger.LogError($"Could not find construct class {Code.ClassName}!  Check ClassName for item definition {base.ComponentId.Name}!");
				return null;
			}
			SubConstruct subConstruct = (SubConstruct)Activator.CreateInstance(value);
			subConstruct.CONSTRUCT(null, new GlobalPositionLinkableToTransform(PlanetList.MainFrame), details);
			subConstruct.Item = this;
			subConstruct.ItemSet();
			return subConstruct;
		}

		/// <summary>
		/// Builds a preview object with no physics. The root carries the item's mesh and material,
		/// and each sub-object becomes a child at its local position and rotation. For cannon
		/// blocks, barrels are then reparented under their guns.
		/// </summary>
		public GameObject BuildASimpleRender()
		{
			// Non-null only when the cached block is a WorldWarCannonBase; that alone enables the
			// gun and barrel grouping below.
			WorldWarCannonBase worldWarCannon = GetOneOffSemiConstructedClass() as WorldWarCannonBase;
			GameObject meshFilterWithRenderer = R_Core.EmptyMeshFilterWithRenderer.InstantiateACopy();
			MeshRenderer meshRenderer = meshFilterWithRenderer.GetComponent<MeshRenderer>();
			MeshFilter meshFilter = meshFilterWithRenderer.GetComponent<MeshFilter>();
			MeshDefinition value = Configured.i.Meshes.FindUsingTheRuntimeId(MeshReference.Reference.RuntimeId, out _);
			if (value != null && value.SafeMesh.HasMesh)
			{
				meshFilter.mesh = value.SafeMesh.GetMesh();
			}
			MaterialDefinition materialDefinition = Configured.i.Materials.FindUsingTheRuntimeId(MaterialReference.Reference.RuntimeId, out _);
			if (materialDefinition != null && materialDefinition.Material != null)
			{
				meshRenderer.sharedMaterial = materialDefinition.Material;
			}
			// Gun and barrel parts collected for the parenting pass after the loop.
			List<GoWithIndex> guns = new List<GoWithIndex>();
			List<GoWithIndex> barrels = new List<GoWithIndex>();
			foreach (SubObjectReference subObjectReference in SubObjects.SubObjects)
			{
				ObjectDefinition find = Configured.i.Objects.Find(subObjectReference.ObjectReference, out bool found);
				string stringWithVariables = ACTools.GetStringWithVariables(subObjectReference, out string _);
				// A child is created for every sub-object, even when its definition is not found,
				// so such children stay empty.
				GameObject gameObject = R_Core.EmptyMeshFilterWithRenderer.InstantiateACopy(meshFilterWithRenderer.transform, subObjectReference.LocalPosition, subObjectReference.LocalRotation);
				meshRenderer = gameObject.GetComponent<MeshRenderer>();
				meshFilter = gameObject.GetComponent<MeshFilter>();
				
				if (found)
				{
					MeshDefinition meshDefinition = Configured.i.Meshes.Find(find.MeshReference, out bool _);
					if (meshDefinition != null && meshDefinition.SafeMesh.HasMesh)
					{
						meshFilter.mesh = meshDefinition.SafeMesh.GetMesh();
					}
					MaterialDefinition subObjectMaterial = Configured.i.Materials.Find(find.MaterialReference, out bool _);
					if (subObjectMaterial != null && subObjectMaterial.Material != null)
					{
						meshRenderer.sharedMaterial = subObjectMaterial.Material;
					}
					if (worldWarCannon != null && stringWithVariables.StartsWith("GUN"))
					{
						Dictionary<char, float> variables = ACTools.GetVariables(stringWithVariables);
						guns.Add(new GoWithIndex(gameObject, subObjectReference, variables.ContainsKey('I') ? ((int)variables['I']) : 0));
					}
					else if (worldWarCannon != null && (stringWithVariables.StartsWith("GATLING") || stringWithVariables.StartsWith("BARREL")))
					{
						Dictionary<char, float> variables2 = ACTools.GetVariables(stringWithVariables);
						barrels.Add(new GoWithIndex(gameObject, subObjectReference, variables2.ContainsKey('I') ? ((int)variables2['I']) : 0));
					}
				}
			}
			// Each barrel moves under the first gun with the same index. A barrel with no matching
			// gun stays a direct child of the root.
			if (worldWarCannon != null)
			{
				foreach (ItemDefinition.GoWithIndex gun in barrels)
				{
					foreach (ItemDefinition.GoWithIndex goWithIndex in guns)
					{
						if (goWithIndex.index == gun.index)
						{
							// The local pose is reset first. Assigning transform.parent keeps
							// world pose in Unity, so the stored offsets are then applied again,
							// relative to the gun.
							gun.GO.transform.localPosition = Vector3.zero;
							gun.GO.transform.localRotation = Quaternion.identity;
							gun.GO.transform.parent = goWithIndex.GO.transform;
							gun.GO.transform.localPosition = gun.SORef.LocalPosition;
							gun.GO.transform.localRotation = gun.SORef.LocalRotation;
							break;
						}
					}
				}
			}
			return meshFilterWithRenderer;
		}
		/// <summary>
		/// Builds the block on first call and reuses it afterwards. A null result is not cached, so
		/// non-block items call SpawnBlock each time.
		/// </summary>
		public Block GetOneOffSemiConstructedClass()
		{
			return _oneOffClass ?? (_oneOffClass = GetClass());
		}
		/// <summary>
		/// Creates a new block on every call, unlike the cached variant above.
		/// </summary>
		public Block GetClass()
		{
			return SpawnBlock();
		}
		/// <summary>
		/// The mesh helpers look up MeshReference by runtime id and return null or false when it is
		/// not found.
		/// </summary>
		public Mesh GetMesh()
		{
			MeshDefinition meshDefinition = Configured.i.Meshes.FindUsingTheRuntimeId(MeshReference.Reference.RuntimeId, out var found);
			if (found)
			{
				return meshDefinition.SafeMesh.GetMesh();
			}
			return null;
		}
		public ISafeMesh GetSafeMesh()
		{
			MeshDefinition meshDefinition = Configured.i.Meshes.FindUsingTheRuntimeId(MeshReference.Reference.RuntimeId, out var found);
			if (found)
			{
				return meshDefinition.SafeMesh;
			}
			return null;
		}
		public MeshDefinition GetMeshDefinition()
		{
			MeshDefinition meshDefinition = Configured.i.Meshes.FindUsingTheRuntimeId(MeshReference.Reference.RuntimeId, out var found);
			if (found)
			{
				return meshDefinition;
			}
			return null;
		}
		public bool HasMesh()
		{
			MeshDefinition meshDefinition = Configured.i.Meshes.FindUsingTheRuntimeId(MeshReference.Reference.RuntimeId, out var found);
			if (found)
			{
				return meshDefinition.SafeMesh.HasMesh;
			}
			return false;
		}
		/// <summary>
		/// Returns the runtime id of the block group, or -1 when no valid group reference is set.
		/// </summary>
		public int GetBlockType()
		{
			if (Code.GroupConnectionInfo.BlockGroupReference.IsValidReference)
			{
				return Code.GroupConnectionInfo.BlockGroupReference.Reference.RuntimeId;
			}
			return -1;
		}
		public Material GetMaterial()
		{
			MaterialDefinition materialDefinition = Configured.i.Materials.FindUsingTheRuntimeId(MaterialReference.Reference.RuntimeId, out var found);
			if (found)
			{
				return materialDefinition.Material;
			}
			return null;
		}
		/// <summary>
		/// Inventory cost is the item's own material cost plus the material value of any preloaded
		/// content.
		/// </summary>
		public override float GetInventoryMaterialCostWithResources()
		{
			return Cost.Material + GetContentMaterialCost();
		}
		/// <summary>
		/// Only Battery classes have content cost: the Initial code variable divided by the energy
		/// per material. With Initial 500 and a ratio of 5, for example, this adds 100.
		/// </summary>
		public float GetContentMaterialCost()
		{
			if (PluginLoader.Instance.Classes.Blocks.TryGetValue(Code.ClassName, out Type value))
			{
				if (typeof(Battery).IsAssignableFrom(value)) return Code.Variables.GetFloat("Initial") / FuelConstants.EnergyPerMaterial;
			}
			return 0f;
		}
		/// <summary>
		/// The forwardright plane uses the vertical replacement and every other plane uses the
		/// lateral one. The item itself is returned when the chosen reference is invalid or cannot
		/// be found.
		/// </summary>
		public ItemDefinition GetMirroredItem(MirrorPlane plane)
		{
			ItemDefinition result = this;
			if (plane != MirrorPlane.forwardright && MirrorLaterialFlipReplacementReference.IsValidReference)
			{
				ItemDefinition value = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(MirrorLaterialFlipReplacementReference.Reference.RuntimeId, out bool found);
				if (found)
				{
					result = value;
				}
			}
			else if (plane == MirrorPlane.forwardright && MirrorVerticalFlipReplacementReference.IsValidReference)
			{
				ItemDefinition verticalReplacement = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(MirrorVerticalFlipReplacementReference.Reference.RuntimeId, out bool verticalFound);
				if (verticalFound)
				{
					result = verticalReplacement;
				}
			}
			return result;
		}
		/// <summary>
		/// Builds a rich-text tooltip. It contains the name, description, core stats, buoyancy,
		/// content cost, EMP data, structural notes, the block's tech info and the drag
		/// description, each added only when relevant.
		/// </summary>
		public override ToolTip GetToolTip()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("<color=cyan>{0}</color>", DisplayName.ToString()).AppendLine();
			builder.AppendFormat("{0}", Description).AppendLine();
			builder.AppendLine();
			float contentMaterialCost = GetContentMaterialCost();
			// The cost shown includes content cost and is rounded to one decimal, matching
			// GetInventoryMaterialCostWithResources.
			float materialCost = Rounding.R1(Cost.Material + contentMaterialCost);
			string value = Strings.ColorThisString(_locFile.Format("Tip_MaterialCost", "Material Cost: <b>{0}</b>", new object[] { materialCost }), ResourceParameters.GetColor(enumResourceType.material));
			// Weight is shown multiplied by 100 with two decimals, so the default 0.01 appears as
			// 1.
			builder.Append(_locFile.Format("Tip_Health", "<i>Health: </i><b>{0}</b><i> | Armour: </i><b>{1}</b> | <i>Weight: </i><b>{2}</b> | {3}", new object[]
			{
				Rounding.R1(Health),
				ArmourClass,
				Rounding.R2(Weight * 100f),
				value
			})).AppendLine();
			builder.AppendLine();
			builder.AppendLine(GetRelativeBuoyancyString());

			if (contentMaterialCost > 0f)
			{
				builder.AppendLine();
				builder.AppendLine(_locFile.Format("Tip_FullyLoaded", "Comes fully loaded, content cost: <b>{0}</b> materials", new object[]
				{
					Rounding.R1(contentMaterialCost)
				}));
			}
			var empInfo = ExtraSettings.GetEmpInfo();
			if (empInfo != null)
			{
				AppendTechInfoLines(builder, empInfo);
			}
			Block oneOffSemiConstructedClass = null;
			if (ItemType == enumItemType.block || ItemType == enumItemType.subconstructableActiveBlock)
			{
				oneOffSemiConstructedClass = GetOneOffSemiConstructedClass();
			}
			if (ExtraSettings.StructuralComponent)
			{
				AppendTechInfoLine(builder, _locFile.Get("Tip_ThisComponentIsStructurallySound", "Structurally sound, adds armor to other structural blocks"));
				// The boost shown is 20% of the armour class; armour 20, for example, shows +4.
				AppendTechInfoLine(builder, _locFile.Get("Tip_StructuralBonus", "Max structural armor boost:"), _locFile.Format("Tip_StructuralBonusValue", "+{0}", new object[] { Rounding.R1(ArmourClass * 0.2f) }));
				if (oneOffSemiConstructedClass != null)
				{
					AppendBeamBonusLine(builder, oneOffSemiConstructedClass);
				}
				builder.AppendLine();
			}
			else if (oneOffSemiConstructedClass != null && (oneOffSemiConstructedClass.item.ComponentId.Name.StartsWith("Applique") || oneOffSemiConstructedClass.item.ComponentId.Name.StartsWith("Rubber") || oneOffSemiConstructedClass.item.ComponentId.Name.StartsWith("Glass")))
			{
				AppendBeamBonusLine(builder, oneOffSemiConstructedClass);
				builder.AppendLine();
			}
			if ((ItemType == enumItemType.block || ItemType == enumItemType.subconstructableActiveBlock) && oneOffSemiConstructedClass != null)
			{
				AppendTechInfoLines(builder, oneOffSemiConstructedClass.GetTechInfo());
			}
			// The drag text is appended only when it is non-empty.
			string dragDescription = DragSettings.GetDragDescription();
			if (dragDescription != "")
			{
				builder.Append(dragDescription);
			}
			return new ToolTip(builder.ToString(), 200f)
			{
				TipWidth = new PixelSizingScaledToFontSize(600f, Dimension.Both)
			};
		}

		/// <summary>
		/// The weight term multiplies weight by the mass factor and the vertical gravity at
		/// altitude 0. The buoyancy term multiplies buoyancy volume by the up-force constant and
		/// the buoyancy factor. Their sum is shown times 10. A plus sign is added only for results
		/// of zero or more, because negative numbers already carry a minus.
		/// </summary>
		private string GetRelativeBuoyancyString()
		{
			float upForce = Weight * ConfigurableConstantsNow.Instance.FinalConstants.GetValue<MassFactorAttribute>() * StaticPhysics.GetGravityForAltitude(0f).y;
			float buoyancyForce = SizeInfo.BuoyancyVolume * StaticPhysics.buoyancyUpForce * ConfigurableConstantsNow.Instance.FinalConstants.GetValue<BuoyancyFactorAttribute>();
			float relativeBuoyancy = (buoyancyForce + upForce) * 10f;
			return _locFile.Format("String_RelativeBuoyancyOf", "Relative buoyancy: {2}{0} (empty space has +{1})", new object[]
			{
				Rounding.R1(relativeBuoyancy),
				Rounding.R1(buoyancyForce * 10f),
				relativeBuoyancy >= 0f ? "+" : ""
			});
		}
		/// <summary>
		/// Adds 5% per array position and only for blocks longer than one cell; a 4-cell beam, for
		/// example, shows +20%.
		/// </summary>
		private static void AppendBeamBonusLine(StringBuilder builder, Block block)
		{
			int arrayPositionsUsed = block.item.SizeInfo.ArrayPositionsUsed;
			if (arrayPositionsUsed > 1)
			{
				float healthBonusPercent = arrayPositionsUsed * 5f;
				AppendTechInfoLine(builder, _locFile.Format("Tip_BeamHealthBonus", "Extra health from {0}m length:", new object[]
				{
					Rounding.R0(arrayPositionsUsed)
				}), $"+{Rounding.R0(healthBonusPercent)}%");
			}
		}
		/// <summary>
		/// Writes nothing for null or empty info. Otherwise it writes one line per entry and a
		/// trailing blank line.
		/// </summary>
		private static void AppendTechInfoLines(StringBuilder builder, BlockTechInfo info)
		{
			if (info == null || info.Info.Count == 0)
			{
				return;
			}
			foreach (BlockTechInfo.TechInfo techInfo in info.Info)
			{
				// Entries with an empty OnePartStatement are skipped, even when they are two-part.
				if (string.IsNullOrEmpty(techInfo.OnePartStatement))
				{
					continue;
				}
				if (techInfo.TwoParts)
				{
					AppendTechInfoLine(builder, techInfo.PartA, techInfo.PartB);
				}
				else
				{
					AppendTechInfoLine(builder, techInfo.OnePartStatement);
				}
			}
			builder.AppendLine();
		}
		/// <summary>
		/// Each line starts on a new line with an italic label; when a value is given it follows
		/// after a tab in bold.
		/// </summary>
		private static void AppendTechInfoLine(StringBuilder builder, string description, string value = null)
		{
			builder.AppendLine();
			if (value == null)
			{
				builder.AppendFormat(" -<i>{0}</i>", description);
				return;
			}
			builder.AppendFormat(" -<i>{0}</i>\t<b>{1}</b>", description, value);
		}

		private struct GoWithIndex
		{
			public int index;

			public GameObject GO;

			public SubObjectReference SORef;

			public GoWithIndex(GameObject theGO, SubObjectReference theSORef, int theIndex)
			{
				index = theIndex;
				GO = theGO;
				SORef = theSORef;
			}
		}
	}
}
