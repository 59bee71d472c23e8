/*
 * Provides the map-instance editor panel for choosing a faction and editing its role, controller,
 * resources, player spawn points and building-bar favourites, and draws every faction's spawn
 * points as clickable markers on the map. The dropdown menus are built once in the constructor,
 * except the force list, which is rebuilt from the instance's current forces each time the panel
 * becomes active. GUIEntry draws the panels for each GUI pass, and RegularUpdateEntry rebuilds and
 * renders the map markers on each update. The selected faction, spawn point and favourite are
 * shared by all panels. Assigning a new faction clears the other two selections and rebuilds the
 * design dropdown, so code that selects both must set the faction first.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles.BuildingBarStuff;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using System;
using System.Collections.Generic;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Core.Frames;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.PlayerProfiles;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	/// <summary>
	/// Sub-panel of the map editor. It keeps the current faction, spawn point and favourite
	/// selection, and reads and writes them on the instance data held by InstanceSpecification.i.
	/// </summary>
	public class MapInstanceEditor_FactionSetup : MapEditorSubGUI
	{
		/// <summary>
		/// Shared by every instance of the panel. Each label and tooltip is fetched from this file
		/// by key on every draw, not cached.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Maps_MapInstanceEditor_FactionSetup");

		/// <summary>
		/// Sets the faction's Role. The chosen role also decides whether the AI/player controller
		/// menu is drawn at all.
		/// </summary>
		private DropDownMenu<InstanceFaction> DDM_RoleSelect = null;

		private DropDownMenu<InstanceFaction> DDM_AiOrPlayerControl = null;

		/// <summary>
		/// Switches a spawn point between world coordinates and coordinates relative to a force.
		/// The force choice and the chair-index editor appear only in the Force case.
		/// </summary>
		private DropDownMenu<InstanceSpawnPoint> DDM_SpawnPointReferenceFrame = null;

		/// <summary>
		/// Created empty in the constructor. Its items come from
		/// SetupDropDownMenuSpawnPointForceSelect, which must run before this menu can list any
		/// force.
		/// </summary>
		private DropDownMenu<InstanceSpawnPoint> DDM_SpawnPointForceSelect = null;

		private DropDownMenu<InstanceFaction> DDM_AllowableOverrrides = null;

		private DropDownMenu<InstanceSpawnPoint> DDM_SpawnReuse = null;

		/// <summary>
		/// Uses the predicate/setter form of List in Gui_BuildToolbarStuff_edit rather than a bound
		/// target object.
		/// </summary>
		private DropDownMenuAlt<enumBlueprintType> DDM_FavouriteType;

		private DropDownMenuAlt<enumBlueprintUsage> DDM_FavouriteUsage;

		/// <summary>
		/// Backing field. Write through _selectedFaction so that the dependent selections and the
		/// design dropdown stay in step.
		/// </summary>
		private InstanceFaction __selectedFaction;

		private InstanceFaction _selectedFaction
		{
			get
			{
				return this.__selectedFaction;
			}
			set
			{
				// The comparison is by reference, so re-assigning the same faction object keeps
				// the current spawn point and favourite. A different object with the same Id still
				// counts as a change and clears them.
				if (value != this.__selectedFaction)
				{
					this.__selectedFaction = value;
					// A spawn point or favourite belongs to one faction, so both are cleared
					// before FactionChanged rebuilds the design list for the new faction.
					this._selectedSpawnPoint = null;
					this._selectedFavourite = null;
					this.FactionChanged();
				}
			}
		}

		/// <summary>
		/// Gates the faction-dependent panels in GUIEntry. Those panels dereference
		/// _selectedFaction without checking for null.
		/// </summary>
		private bool FactionSelected
		{
			get
			{
				return this._selectedFaction != null;
			}
		}

		/// <summary>
		/// True whenever a spawn point is held. It does not check that the spawn point belongs to
		/// the selected faction.
		/// </summary>
		private bool StartingPointSelected
		{
			get
			{
				return this._selectedSpawnPoint != null;
			}
		}

        /// <summary>
        /// Builds each fixed dropdown from items that read and write a field of the object passed
        /// to List. The menus therefore hold no reference to a faction or spawn point and can be
        /// reused when the selection changes.
        /// </summary>
        public MapInstanceEditor_FactionSetup(SO_MapEditor SO)
		{
			this.SO = SO;
			// _s supplies the panel rectangles used by BeginArea. _ss supplies the name and
			// description text-box styles.
			this._s = Game.LazyLoader.MapInstanceEditor_FactionSetup.Get();
			this._ss = Game.LazyLoader.MapEditor_FactionSetup.Get();
			// Two items map directly onto FactionController.None and AI_General. A faction whose
			// controller is any other value shows neither item as selected.
			DropDownMenu<InstanceFaction> aiOrPlayerMenu = new DropDownMenu<InstanceFaction>();
			aiOrPlayerMenu.SetItems(new DropDownMenuItem<InstanceFaction>[]
			{
				new DropDownMenuItem<InstanceFaction>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_PlayerControlled", "Player Controlled", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_PlayerControlled_Tip", "This faction is under player control and there is no AI overlords to provide fleet orders", true),
					IsSelectedFunction = ((InstanceFaction T) => T.eController == FactionController.None),
					SelectFn = delegate(InstanceFaction T)
					{
						T.eController = FactionController.None;
					}
				},
				new DropDownMenuItem<InstanceFaction>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_GeneralPurposeAi", "General purpose AI", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_GeneralPurposeAi_Tip", "This faction is under AI control.", true),
					IsSelectedFunction = ((InstanceFaction T) => T.eController == FactionController.AI_General),
					SelectFn = delegate(InstanceFaction T)
					{
						T.eController = FactionController.AI_General;
					}
				}
			});
			this.DDM_AiOrPlayerControl = aiOrPlayerMenu;
			// Role menu with two items, Present and Removed. Gui_FactionResourceSetting checks
			// Present to decide whether the controller menu is drawn.
			DropDownMenu<InstanceFaction> roleMenu = new DropDownMenu<InstanceFaction>();
			roleMenu.SetItems(new DropDownMenuItem<InstanceFaction>[]
			{
				new DropDownMenuItem<InstanceFaction>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FactionIsPresentInInstance", "Faction is present in Instance", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FactionIsPresentInInstance_Tip", "This faction is present in the instance", true),
					IsSelectedFunction = ((InstanceFaction T) => T.Role == FactionRoleInInstance.Present),
					SelectFn = delegate(InstanceFaction T)
					{
						T.Role = FactionRoleInInstance.Present;
					}
				},
				new DropDownMenuItem<InstanceFaction>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FactionIsRemoved", "Faction is removed from Instance", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FactionIsRemoved_Tip", "This faction is removed from the instance. Where possible references to it in game will be removed.", true),
					IsSelectedFunction = ((InstanceFaction T) => T.Role == FactionRoleInInstance.Removed),
					SelectFn = delegate(InstanceFaction T)
					{
						T.Role = FactionRoleInInstance.Removed;
					}
				}
			});
			this.DDM_RoleSelect = roleMenu;
			// Reference-frame menu for spawn points. Choosing Force changes both the editing UI
			// and the axis labels in Gui_StartingPointEdit.
			DropDownMenu<InstanceSpawnPoint> referenceFrameMenu = new DropDownMenu<InstanceSpawnPoint>();
			referenceFrameMenu.SetItems(new DropDownMenuItem<InstanceSpawnPoint>[]
			{
				new DropDownMenuItem<InstanceSpawnPoint>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_WorldPosition", "World Position", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_WorldPosition_Tip", "Coordinates are World Position Coordinates.", true),
					IsSelectedFunction = ((InstanceSpawnPoint T) => T.ReferenceFrame == SpawnPointReference.WorldPosition),
					SelectFn = delegate(InstanceSpawnPoint T)
					{
						T.ReferenceFrame = SpawnPointReference.WorldPosition;
					}
				},
				new DropDownMenuItem<InstanceSpawnPoint>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_SpawnOnForce", "Spawn On Force", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_SpawnOnForce_Tip", "The Coordinates are relative to a particular force.", true),
					IsSelectedFunction = ((InstanceSpawnPoint T) => T.ReferenceFrame == SpawnPointReference.Force),
					SelectFn = delegate(InstanceSpawnPoint T)
					{
						T.ReferenceFrame = SpawnPointReference.Force;
					}
				}
			});
			this.DDM_SpawnPointReferenceFrame = referenceFrameMenu;
			this.DDM_SpawnPointForceSelect = new DropDownMenu<InstanceSpawnPoint>();
			// Maps the two menu entries onto FactionOverrides.None and
			// FactionOverrides.FlagAndFleetColors.
			DropDownMenu<InstanceFaction> overridesMenu = new DropDownMenu<InstanceFaction>();
			overridesMenu.SetItems(new DropDownMenuItem<InstanceFaction>[]
			{
				new DropDownMenuItem<InstanceFaction>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FleetColorsSet", "Flag and fleet colors set", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FleetColorsSet_Tip", "Player characters cannot override the Faction's flag and team colors", true),
					IsSelectedFunction = ((InstanceFaction t) => t.AllowableOverrides == FactionOverrides.None),
					SelectFn = delegate(InstanceFaction t)
					{
						t.AllowableOverrides = FactionOverrides.None;
					}
				},
				new DropDownMenuItem<InstanceFaction>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FleetColorsOverrideable", "Flag and fleet colors overrideable", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_FleetColorsOverrideable_Tip", "Player characters can override the Faction's flag and team colors", true),
					IsSelectedFunction = ((InstanceFaction t) => t.AllowableOverrides == FactionOverrides.FlagAndFleetColors),
					SelectFn = delegate(InstanceFaction t)
					{
						t.AllowableOverrides = FactionOverrides.FlagAndFleetColors;
					}
				}
			});
			this.DDM_AllowableOverrrides = overridesMenu;
			// Three reuse modes: InitialSpawn, Always and OnlyAfterDeath. Each one is written
			// directly onto the spawn point's Reuse field.
			DropDownMenu<InstanceSpawnPoint> reuseMenu = new DropDownMenu<InstanceSpawnPoint>();
			reuseMenu.SetItems(new DropDownMenuItem<InstanceSpawnPoint>[]
			{
				new DropDownMenuItem<InstanceSpawnPoint>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_UsableOnMapStart", "Spawn point only usable on map start", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_UsableOnMapStart_Tip", "An initial spawn point- it won't be available afterwards", true),
					IsSelectedFunction = ((InstanceSpawnPoint t) => t.Reuse == SpawnReuse.InitialSpawn),
					SelectFn = delegate(InstanceSpawnPoint t)
					{
						t.Reuse = SpawnReuse.InitialSpawn;
					}
				},
				new DropDownMenuItem<InstanceSpawnPoint>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_SpawnPointReusable", "Spawn point reusable after death, and on map start", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_SpawnPointReusable_Tip", "Universally usable spawn point", true),
					IsSelectedFunction = ((InstanceSpawnPoint t) => t.Reuse == SpawnReuse.Always),
					SelectFn = delegate(InstanceSpawnPoint t)
					{
						t.Reuse = SpawnReuse.Always;
					}
				},
				new DropDownMenuItem<InstanceSpawnPoint>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_SpawnPointReusableAfterDeath", "Spawn point reusable after death only", true),
					ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_SpawnPointReusableAfterDeath_Tip", "Not selectable as as starting spawn point.", true),
					IsSelectedFunction = ((InstanceSpawnPoint t) => t.Reuse == SpawnReuse.OnlyAfterDeath),
					SelectFn = delegate(InstanceSpawnPoint t)
					{
						t.Reuse = SpawnReuse.OnlyAfterDeath;
					}
				}
			});
			this.DDM_SpawnReuse = reuseMenu;
			// Favourite type and usage menus come ready-made from CommonDropDownMenus and are not
			// rebuilt when the faction changes.
			this.DDM_FavouriteType = CommonDropDownMenus.BlueprintTypes();
			this.DDM_FavouriteUsage = CommonDropDownMenus.BlueprintUsage();
		}

		/// <summary>
		/// Rebuilds the force list so it matches the forces present in the instance when it is
		/// called. OnGuiActive calls it on every activation, so forces added while the panel is
		/// hidden appear on the next activation.
		/// </summary>
		public void SetupDropDownMenuSpawnPointForceSelect()
		{
			IReadOnlyList<WorldStateForce> worldStateForces = InstanceSpecification.i.Factions.AllForces();
			// One slot per force plus a leading "no force" entry. For example, 3 forces give 4
			// items, with forces at indices 1 to 3.
			DropDownMenuItem<InstanceSpawnPoint>[] items = new DropDownMenuItem<InstanceSpawnPoint>[worldStateForces.Count + 1];
			// Slot 0 represents an unlinked spawn point through ObjectId.NoLinkage. It is selected
			// for any spawn point whose ForceId is still NoLinkage.
			items[0] = new DropDownMenuItem<InstanceSpawnPoint>
			{
				Name = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_NoForceSelected", "No force selected", true),
				ToolTip = MapInstanceEditor_FactionSetup._locFile.Get("DropDown_NoForceSelected_Tip", "You'll need to select a force at some point, or switch back to world reference frame.", true),
				IsSelectedFunction = ((InstanceSpawnPoint T) => T.ForceId == ObjectId.NoLinkage),
				SelectFn = delegate(InstanceSpawnPoint T)
				{
					T.ForceId = ObjectId.NoLinkage;
				}
			};
			for (int i = 0; i < worldStateForces.Count; i++)
			{
				// Declared inside the loop so that each item's lambdas capture their own force.
				// One shared variable would leave every item pointing at the last force.
				WorldStateForce workingForce = worldStateForces[i];
				items[i + 1] = new DropDownMenuItem<InstanceSpawnPoint>
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Format("DropDown_Name", "{0} {1}", new object[]
					{
						FactionSpecifications.i.GetName(workingForce.FactionId),
						workingForce.Name
					}),
					ToolTip = "",
					IsSelectedFunction = ((InstanceSpawnPoint T) => T.ForceId == workingForce.Id),
					SelectFn = delegate(InstanceSpawnPoint T)
					{
						T.ForceId = workingForce.Id;
					}
				};
			}
			// Replaces the whole item set. Selection is still read from each spawn point's
			// ForceId, so no menu state needs carrying over.
			this.DDM_SpawnPointForceSelect.SetItems(items);
		}

		/// <summary>
		/// Draws the panels in a fixed order on each GUI pass. The faction list is drawn first, so
		/// a click that clears the faction skips the dependent panels in the same pass.
		/// </summary>
		public override void GUIEntry()
		{
			this.Gui_FactionSelection();
			if (this.FactionSelected)
			{
				this.Gui_FactionResourceSetting();
				this.Gui_StartingPositionsSelect();
				this.Gui_ErrorPanel();
				this.Gui_BuildToolbarStuff();
			}
			// Checked on its own rather than inside the faction block. Clearing the faction also
			// clears the spawn point through the setter, so this panel disappears along with the
			// others.
			if (this.StartingPointSelected)
			{
				this.Gui_StartingPointEdit();
			}
			// The order text and map symbols are drawn whatever the selection, so spawn markers
			// stay visible even when no faction is picked.
			this._order.GUI_DrawOrderText();
			this._symbol.GUIEntry();
		}

		/// <summary>
		/// Runs InstanceFactionChecker on the selected faction during every draw and hands the
		/// result to the shared error-and-fix display.
		/// </summary>
		private void Gui_ErrorPanel()
		{
			// With no instance specification loaded, the panel is skipped entirely rather than
			// drawing an empty area.
			if (InstanceSpecification.i == null)
			{
				return;
			}
			GUILayout.BeginArea(S.Unscale(this._s.R_ErrorPanel), MapInstanceEditor_FactionSetup._locFile.Get("Area_ErrorChecking", "Error Checking", true), this.SO.STYLE_Panel);
			// IMGUI returns the updated scroll offset, so it is stored back into the field to
			// persist between passes.
			this._errorScroll = GUILayout.BeginScrollView(this._errorScroll, this.SO.STYLE_ScrollView);
			ErrorReturnHolder errors = InstanceFactionChecker.Check(this._selectedFaction);
			MapEditorGuiCommon.DisplayErrorMessagesAndFixes(errors);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Forwarded to the symbol drawer only. The selections are kept, so returning to the panel
		/// restores them.
		/// </summary>
		public override void NotInUse()
		{
			this._symbol.NotInUse();
		}

		/// <summary>
		/// Runs on each update. It first lets the user place the selected world-frame spawn point
		/// with a map order, then rebuilds the markers for every spawn point of every faction.
		/// </summary>
		public override void RegularUpdateEntry()
		{
			// Map placement applies only to a selected spawn point in world coordinates, and only
			// when the mouse-over status is anything other than NotSelectable. Force-relative
			// points are positioned only through the numeric fields.
			if (this._selectedSpawnPoint != null && this._selectedSpawnPoint.ReferenceFrame == SpawnPointReference.WorldPosition && GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.NotSelectable)
			{
				OrderPositionAndRotation orderPositionAndRotation = this._order.CheckForOrder(new MapReferenceFrame(), 1000f, Vector3.zero, false);
				if (orderPositionAndRotation != null)
				{
					this._selectedSpawnPoint.Position = orderPositionAndRotation.UniversePosition;
					// Only the yaw of the order's rotation is kept. Pitch and roll are dropped.
					this._selectedSpawnPoint.RotationYaw = orderPositionAndRotation.Rotation.eulerAngles.y;
					// eulerAngles.y lies in [0, 360). Folding values above 180 gives the signed
					// range used by the yaw editor, so 270 becomes -90 while 90 stays 90.
					if (this._selectedSpawnPoint.RotationYaw > 180f)
					{
						this._selectedSpawnPoint.RotationYaw -= 360f;
					}
				}
			}
			// Markers are cleared and re-added every update, so spawn points that were added,
			// moved or deleted show up at once.
			this._symbol.ClearLines();
			// Scratch values reused for every spawn point and filled through ref by
			// GetUniversePosition and GetWorldRotation.
			Vector3d Pos = Vector3d.Zero;
			Quaternion Rot = Quaternion.identity;
			for (int i = 0; i < InstanceSpecification.i.Factions.FactionCount; i++)
			{
				// fac and SP are declared inside their loops, so each marker's callbacks capture
				// their own spawn point and faction.
				InstanceFaction fac = InstanceSpecification.i.Factions.Factions[i];
				Color color = FactionSpecifications.i.GetColor(fac.Id);
				int spawnPointCount = fac.Players.SpawnPointCount;
				for (int j = 0; j < spawnPointCount; j++)
				{
					InstanceSpawnPoint SP = fac.Players.SpawnPoints[j];
					// A spawn point gets no marker unless both its position and its rotation
					// resolve, for example a force-relative point whose force cannot be resolved.
					// It then has no marker and cannot be clicked on the map.
					if (SP.GetUniversePosition(InstanceSpecification.i, ref Pos) && SP.GetWorldRotation(ref Rot))
					{
						SymbolRequest symbolRequest = this._symbol.AddFleetMarker(Pos, Rot, color, 0.25f, SymbolDrawerExtraMarkings.None, 2f);
						symbolRequest.OnGUICallback = delegate()
						{
							this.MouseIsOverSpawn(SP, fac);
						};
						symbolRequest.ButtonPressedCallback = delegate()
						{
							this.ButtonPressedOnSpawnPoint(SP, fac);
						};
						// Gives each marker a tooltip key built from the spawn point's Id, such as
						// "sp" followed by the number.
						symbolRequest.ToolTipStringToUse = "sp" + SP.Id;
						// Adds a vertical line in the faction's colour under each marker.
						this._symbol.AddVerticalStand(Pos, color, 2f);
					}
				}
			}
			this._symbol.Render();
		}

		/// <summary>
		/// Hover callback. It shows "Name (Description)" through the localised pattern as a tooltip
		/// of width 200.
		/// </summary>
		private void MouseIsOverSpawn(InstanceSpawnPoint SP, InstanceFaction fac)
		{
			string data = MapInstanceEditor_FactionSetup._locFile.Format("String_NameDesc", "{0} ({1})", new object[]
			{
				SP.Name,
				SP.Description
			});
			TipDisplayer.Instance.SetTip(new SeltaVel.Ui.Tips.ToolTip(data, 200f));
		}

		/// <summary>
		/// The order matters here. Setting the faction first lets its setter clear the old spawn
		/// point, and only then is the clicked spawn point selected; the other order would leave
		/// nothing selected.
		/// </summary>
		private void ButtonPressedOnSpawnPoint(InstanceSpawnPoint SP, InstanceFaction fac)
		{
			this._selectedFaction = fac;
			this._selectedSpawnPoint = SP;
		}

		/// <summary>
		/// Called when the panel becomes active. It re-resolves the selected faction by Id, because
		/// the instance data may have been replaced while the panel was hidden.
		/// </summary>
		public override void OnGuiActive()
		{
			if (this._selectedFaction != null)
			{
				// Assigning goes through the setter. A new faction object with the same Id
				// therefore clears the spawn point and favourite and rebuilds the design menu, and
				// a null result clears everything.
				this._selectedFaction = InstanceSpecification.i.Factions.GetFaction(this._selectedFaction.Id);
				if (this._selectedFaction == null)
				{
					AdvLogger.LogError("Removed faction selection as it is now invalid", LogOptions.FileIo | LogOptions.WriteToConsole);
				}
			}
			// Rebuilt here so the force list matches the forces present when the panel is
			// reopened.
			this.SetupDropDownMenuSpawnPointForceSelect();
		}

		private void Gui_FactionSelection()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_FactionSelect), MapInstanceEditor_FactionSetup._locFile.Get("Area_FactionSelector", "Faction Selector", true), this.SO.STYLE_Panel);
			this._factionListScroll = GUILayout.BeginScrollView(this._factionListScroll, this.SO.STYLE_ScrollView);
			// Lists every faction in the instance, whatever its Role, so removed factions can
			// still be selected and edited.
			foreach (InstanceFaction instanceFaction in InstanceSpecification.i.Factions.Factions)
			{
				bool isSelected = instanceFaction == this._selectedFaction;
				// Player-controlled factions get a cyan rich-text [Player] prefix ahead of the
				// specification name.
				if (MapEditorGuiCommon.ObjectForSelection(((instanceFaction.eController == FactionController.None) ? "<color=cyan>[Player]</color>" : "") + instanceFaction.FactionSpec.Name, new SeltaVel.Ui.Tips.ToolTip(instanceFaction.FactionSpec.Description.ToString(), 200f), isSelected, false, false))
				{
					// Clicking the selected entry deselects it, and clicking another entry selects
					// that one. Both go through the setter and its resets.
					this._selectedFaction = (isSelected ? null : instanceFaction);
				}
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Edits the selected faction's role, overrides, controller, material, multiplayer factor
		/// and volume allowance. Each numeric field uses a step function, a clamp and a setter
		/// passed to EditAttributePlusMinus.
		/// </summary>
		private void Gui_FactionResourceSetting()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_FactionSettingsPanel), MapInstanceEditor_FactionSetup._locFile.Get("Area_FactionSetup", "Faction Setup", true), this.SO.STYLE_Panel);
			this._setupScroll = GUILayout.BeginScrollView(this._setupScroll, Array.Empty<GUILayoutOption>());
			this.DDM_RoleSelect.List(this._selectedFaction, false);
			this.DDM_AllowableOverrrides.List(this._selectedFaction, false);
			// The controller choice only matters for a faction that stays in the instance, so it
			// is hidden for a removed faction.
			if (this._selectedFaction.Role == FactionRoleInInstance.Present)
			{
				this.DDM_AiOrPlayerControl.List(this._selectedFaction, false);
			}
			// Material moves in steps of 500 and is clamped at 0 or above. For example, 300 minus
			// one step is -200, which is clamped to 0. The float is widened back to double when
			// stored.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_FactionSetup._locFile.Get("Option_Material", "Material", true), (float)this._selectedFaction.ResourceStore.Material.Quantity, 0, (float f) => f - 500f, (float f) => f + 500f, (StringToNumConversion s) => s.ReturnIfSuccess(1000f), (float f) => Mathf.Max(0f, f), delegate(float f)
			{
				this._selectedFaction.ResourceStore.Material.Quantity = (double)f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Option_Material_Tip", "Starting material resource for a faction. Default is 1000 for players and infinite for AI factions", true), 200f), true);
			// The material factor moves in steps of 0.05 and is clamped to the range 0 to 100. For
			// example, 1.00 plus one step is 1.05.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_FactionSetup._locFile.Get("Option_MultiplayerMaterialFactor", "Multiplayer Material Factor", true), this._selectedFaction.RPFactor, 2, (float f) => f - 0.05f, (float f) => f + 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float f) => Mathf.Clamp(f, 0f, 100f), delegate(float f)
			{
				this._selectedFaction.RPFactor = f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Option_MultiplayerMaterialFactor_Tip", "Give this faction more or less material than the other factions. A value of 1 is the default and corresponds to 100%.", true), 200f), false);
			if (MapEditorGuiCommon.StandardButton(MapInstanceEditor_FactionSetup._locFile.Get("Button_SetResourcesInfinite", "Set resources infinite", true), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Button_SetResourcesInfinite_Tip", "Set all resources to infinite", true), 200f)))
			{
				this._selectedFaction.ResourceStore.SetResourcesInfinite();
			}
			// The volume allowance moves in steps of 100 and has a floor of 100 but no ceiling.
			// For example, 150 minus one step is 50, which the clamp raises to 100. An infinite
			// value stays infinite when stepped.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_FactionSetup._locFile.Get("Option_VolumeAllowance", "Volume Allowance", true), (float)this._selectedFaction.VolumeAllowance, 0, (float f) => f - 100f, (float f) => f + 100f, (StringToNumConversion s) => s.ReturnIfSuccess(float.PositiveInfinity), (float f) => Mathf.Max(f, 100f), delegate(float f)
			{
				this._selectedFaction.VolumeAllowance = f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Option_VolumeAllowance_Tip", "Set the volume allowance force all units. Once a vehicle has reached this volume the player will be unable to build on it any further. Repairs will also stop once this volume of alive blocks is reached.", true), 200f), true);
			if (MapEditorGuiCommon.StandardButton(MapInstanceEditor_FactionSetup._locFile.Get("Button_SetVolumeAllowanceInfinite", "Set volume allowance infinite", true), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Button_SetVolumeAllowanceInfinite_Tip", "Set all resources to infinite", true), 200f)))
			{
				// Writes positive infinity directly. The clamp above leaves it unchanged because
				// Mathf.Max returns the infinite value.
				this._selectedFaction.VolumeAllowance = float.PositiveInfinity;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Lists the selected faction's player spawn points with toggle selection and a button that
		/// adds a new spawn point.
		/// </summary>
		private void Gui_StartingPositionsSelect()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_SpawnPointSelectPanel), MapInstanceEditor_FactionSetup._locFile.Get("Area_PlayerSpawnPointSelect", "Player Spawn Point Select", true), this.SO.STYLE_Panel);
			this._spawnPointScroll = GUILayout.BeginScrollView(this._spawnPointScroll, Array.Empty<GUILayoutOption>());
			foreach (InstanceSpawnPoint instanceSpawnPoint in this._selectedFaction.Players.SpawnPoints)
			{
				bool isSelected = this._selectedSpawnPoint == instanceSpawnPoint;
				// The name is shown as typed, so braces in it are displayed literally.
				if (MapEditorGuiCommon.ObjectForSelection(instanceSpawnPoint.Name, new SeltaVel.Ui.Tips.ToolTip(instanceSpawnPoint.Description, 200f), isSelected, false, false))
				{
					// Same toggle rule as the faction list. This assignment does not touch the
					// faction.
					this._selectedSpawnPoint = (isSelected ? null : instanceSpawnPoint);
				}
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_FactionSetup._locFile.Get("Button_NewSpawnPoint", "Add a new spawn point", true), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Button_NewSpawnPoint_Tip", "Add a new spawn point for players of this faction. Spawn points are selectable in story missions and multiplayer modes. The first spawn point of team 0 is used for single player campaigns.", true), 200f)))
			{
				// The spawn point returned by AddSpawnPoint becomes the selection, so its edit
				// panel opens straight away with the localised placeholder name and description.
				this._selectedSpawnPoint = this._selectedFaction.Players.AddSpawnPoint(new InstanceSpawnPoint
				{
					Name = MapInstanceEditor_FactionSetup._locFile.Get("String_NewSpawnPoint", "New Spawn Point", true),
					Description = MapInstanceEditor_FactionSetup._locFile.Get("String_NewSpawnPoint_Desc", "Undescribed", true)
				});
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Edits the selected spawn point. Position and yaw are edited on local copies, written
		/// back after all fields are drawn, and followed by the test-spawn and delete actions.
		/// </summary>
		private void Gui_StartingPointEdit()
		{
			// Guarded here as well as in GUIEntry, because earlier controls in the same pass can
			// clear the selection.
			if (this._selectedSpawnPoint == null)
			{
				return;
			}
			GUILayout.BeginArea(S.Unscale(this._s.R_SpawnPointEditPanel), MapInstanceEditor_FactionSetup._locFile.Get("Area_PlayerSpawnEdit", "Player Spawn Edit", true), this.SO.STYLE_Panel);
			this._spawnPointEditScroll = GUILayout.BeginScrollView(this._spawnPointEditScroll, Array.Empty<GUILayoutOption>());
			this._selectedSpawnPoint.Name = GUILayout.TextField(this._selectedSpawnPoint.Name, this._ss.STYLE_NameBox, Array.Empty<GUILayoutOption>());
			this._selectedSpawnPoint.Description = GUILayout.TextField(this._selectedSpawnPoint.Description, this._ss.STYLE_DescriptionBox, Array.Empty<GUILayoutOption>());
			this.DDM_SpawnPointReferenceFrame.List(this._selectedSpawnPoint, false);
			this.DDM_SpawnReuse.List(this._selectedSpawnPoint, false);
			// In force mode the force choice is drawn. A position of exactly zero switches the
			// point to chair spawning, and only then is the chair index editable.
			if (this._selectedSpawnPoint.ReferenceFrame == SpawnPointReference.Force)
			{
				this.DDM_SpawnPointForceSelect.List(this._selectedSpawnPoint, false);
				if (this._selectedSpawnPoint.Position == Vector3d.Zero)
				{
					GUILayout.Box(MapInstanceEditor_FactionSetup._locFile.Get("Box_ReferenceFrameForce", "Reference frame FORCE and position [0,0,0] will spawn the player in the chair of the selected force, if possible", true), Array.Empty<GUILayoutOption>());
					// The chair index moves in steps of 1, is clamped to 0 through 100, and is
					// truncated when stored. For example, a typed 2.7 is stored as 2.
					MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_FactionSetup._locFile.Get("Option_ChairIndex", "Chair Index", true), (float)this._selectedSpawnPoint.ChairIndex, 0, (float f) => f - 1f, (float f) => f + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float f) => Mathf.Clamp(f, 0f, 100f), delegate(float f)
					{
						this._selectedSpawnPoint.ChairIndex = (int)f;
					}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Option_ChairIndex_Tip", "Select the chair you want to spawn into. This allows you to set up driver and gunner spawns on vehicles. Use trial and error to determine which chair is which.", true), 200f), false);
				}
				else
				{
					GUILayout.Box(MapInstanceEditor_FactionSetup._locFile.Get("Box_ReferenceFrameForce2", "Reference frame FORCE and positions other than [0,0,0] will spawn the player at the position relative to the force (right,up,forwards). Set position to [0,0,0] if you want to automagically spawn in the chair.", true), Array.Empty<GUILayoutOption>());
				}
			}
			// Normalises any stored yaw above 180 before it is shown, using the same fold as map
			// placement. For example, 200 becomes -160.
			if (this._selectedSpawnPoint.RotationYaw > 180f)
			{
				this._selectedSpawnPoint.RotationYaw -= 360f;
			}
			Vector3d universePosition = this._selectedSpawnPoint.Position;
			float RotationYaw = this._selectedSpawnPoint.RotationYaw;
			// The labels change with the reference frame, but the same clamp applies in both
			// modes. X is limited to half the board's east-west size each way, so a size of 4000
			// gives -2000 to 2000. It moves in steps of 25.
			MapEditorGuiCommon.EditAttributePlusMinus((this._selectedSpawnPoint.ReferenceFrame == SpawnPointReference.WorldPosition) ? MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerSpawnEast/West", "Player spawn East(+)/West(-)", true) : MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerSpawnRelativeEastWest", "Player spawn relative to force Right(+)/Left(-)", true), (float)universePosition.x, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float f) => Mathf.Clamp(f, -WorldSpecification.i.BoardLayout.EastWestSize / 2f, WorldSpecification.i.BoardLayout.EastWestSize / 2f), delegate(float f)
			{
				universePosition.x = (double)f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("String_PlayeSpawnEast/West_Tip", "The East West default spawn position of the players on this team.", true), 200f), false);
			// Z works like X, using the board's north-south size and steps of 25. In force mode it
			// is the forward/backward offset.
			MapEditorGuiCommon.EditAttributePlusMinus((this._selectedSpawnPoint.ReferenceFrame == SpawnPointReference.WorldPosition) ? MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerSpawnNorth/South", "Player spawn North(+)/South(-)", true) : MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerSpawnRelativeNorthSouth", "Player spawn relative to force Forward(+)/Backward(-)", true), (float)universePosition.z, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float f) => Mathf.Clamp(f, -WorldSpecification.i.BoardLayout.NorthSouthSize / 2f, WorldSpecification.i.BoardLayout.NorthSouthSize / 2f), delegate(float f)
			{
				universePosition.z = (double)f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerSpawnNorth/South_Tip", "The North South default spawn position of players on this team.", true), 200f), false);
			// Altitude moves in steps of 5 and has an asymmetric range, from minus
			// WorldHeightAndDepth up to ten times that value. For example, 300 gives -300 to 3000.
			MapEditorGuiCommon.EditAttributePlusMinus((this._selectedSpawnPoint.ReferenceFrame == SpawnPointReference.WorldPosition) ? MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerAltitude", "Player Altitude (sea level is 0)", true) : MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerSpawnRelativeUpDown", "Player spawn relative to force Up(+)/Down(-)", true), (float)universePosition.y, 0, (float f) => f - 5f, (float f) => f + 5f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float f) => Mathf.Clamp(f, (float)(-(float)WorldSpecification.i.BoardLayout.WorldHeightAndDepth), (float)(WorldSpecification.i.BoardLayout.WorldHeightAndDepth * 10)), delegate(float f)
			{
				universePosition.y = (double)f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerAltitude_Tip", "The Altitude of the spawn of players on this team.", true), 200f), false);
			// Yaw moves in steps of 10 and is folded once, then clamped to the range -180 to 180.
			// For example, 175 plus 10 is 185, which folds to -175. 540 folds to 180, and -200 is
			// clamped to -180 rather than wrapped.
			MapEditorGuiCommon.EditAttributePlusMinus((this._selectedSpawnPoint.ReferenceFrame == SpawnPointReference.WorldPosition) ? MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerRotationYawAngle", "Player rotation yaw angle (0 is North, 90 is East)", true) : MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerRotationRelative", "Player rotation relative to force (0 is forwards 90 is right)", true), RotationYaw, 0, (float f) => f - 10f, (float f) => f + 10f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), delegate(float f)
			{
				if (f > 180f)
				{
					f -= 360f;
				}
				f = Mathf.Clamp(f, -180f, 180f);
				return f;
			}, delegate(float f)
			{
				RotationYaw = f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("String_PlayerRotationYawAngle2", "The rotation of players spawned on this team.", true), 200f), false);
			// Writes back even when nothing was edited, so the yaw normalised above is always
			// stored.
			this._selectedSpawnPoint.Position = universePosition;
			this._selectedSpawnPoint.RotationYaw = RotationYaw;
			// The && means TestSpawn runs only when the button is pressed. A failure plays the
			// failure sound after TestSpawn has shown its own popup.
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_FactionSetup._locFile.Get("Button_SpawnPlayer", "Spawn player at this location", true), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Button_SpawnPlayer_Tip", "Test this spawn point by spawning yourself at it", true), 200f)) && !this.TestSpawn(this._selectedSpawnPoint))
			{
				GUISoundManager.GetSingleton().PlayFailure();
			}
			if (MapEditorGuiCommon.DeleteButton(MapInstanceEditor_FactionSetup._locFile.Get("Button_DeleteThisSpawnPoint", "Delete this spawn point", true), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Button_DeleteThisSpawnPoint_Tip", "Remove this spawn point", true), 200f)))
			{
				// Deletion waits for confirmation. The callback reads _selectedFaction and
				// _selectedSpawnPoint when the user answers, not when the popup opens.
				GuiPopUp.Instance.Add(new PopupConfirmation(MapInstanceEditor_FactionSetup._locFile.Get("Popup_SpawnPointDeletion", "Spawn point deletion", true), MapInstanceEditor_FactionSetup._locFile.Format("Popup_SpawnPointDeletion_Desc", "Are you sure you want to delete {0}", new object[]
				{
					this._selectedSpawnPoint.Name
				}), delegate(bool b)
				{
					if (b)
					{
						this._selectedFaction.Players.SpawnPoints.Remove(this._selectedSpawnPoint);
						// Clearing the selection hides this edit panel on the next pass.
						this._selectedSpawnPoint = null;
					}
				}, "Yes", "No"));
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Moves the local player to the spawn point so it can be tested. It returns false, after
		/// showing a popup where relevant, if the point is null or its position or rotation cannot
		/// be derived.
		/// </summary>
		private bool TestSpawn(InstanceSpawnPoint SP)
		{
			if (SP == null)
			{
				return false;
			}
			Vector3d universePosition = Vector3d.Zero;
			Quaternion worldRotation = Quaternion.identity;
			// The position is resolved against the current instance, which covers force-relative
			// points as well as world coordinates.
			if (!SP.GetUniversePosition(InstanceSpecification.i, ref universePosition))
			{
				GuiPopUp.Instance.Add(new PopupInfo(MapInstanceEditor_FactionSetup._locFile.Get("Popup_SpawnPointPosition", "Could not get spawn point position", true), MapInstanceEditor_FactionSetup._locFile.Get("Popup_SpawnPointPosition_Desc", "Spawn point position could not be correctly derived", true)));
				return false;
			}
			if (!SP.GetWorldRotation(ref worldRotation))
			{
				GuiPopUp.Instance.Add(new PopupInfo(MapInstanceEditor_FactionSetup._locFile.Get("Popup_SpawnPointRotation", "Could not get spawn point rotation", true), MapInstanceEditor_FactionSetup._locFile.Get("Popup_SpawnPointRotation_Desc", "Spawn point rotation could not be correctly derived", true)));
				return false;
			}
			I_All_cInterface clientInterface = ClientInterface.GetInterface();
			// On success the client's global position object is placed at the resolved universe
			// position and rotation, and then the map GUI fades out.
			clientInterface.GetGlobalPositionObject().PositionUsingUniversalPosition(universePosition, worldRotation);
			WorldMap.Instance.DeactivateGui(GuiDeactivateType.Fade);
			return true;
		}

		/// <summary>
		/// Draws the favourites list, and the editor for the selected favourite only while one is
		/// selected.
		/// </summary>
		private void Gui_BuildToolbarStuff()
		{
			this.Gui_BuildToolbarStuff_select();
			if (this._selectedFavourite != null)
			{
				this.Gui_BuildToolbarStuff_edit();
			}
		}

		/// <summary>
		/// Edits the selected favourite's names, descriptions, type, usage, linked faction design
		/// and unlock time. Each control writes straight onto the favourite.
		/// </summary>
		private void Gui_BuildToolbarStuff_edit()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_FavouriteEditPanel), new GUIContent(MapInstanceEditor_FactionSetup._locFile.Get("Area_FavouriteEditor", "Favourite Editor", true)), this.SO.STYLE_Panel);
			this._favouriteEditScroll = GUILayout.BeginScrollView(this._favouriteEditScroll, Array.Empty<GUILayoutOption>());
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditor_FactionSetup._locFile.Get("Header_Short", "Short name...", true), null);
			this._selectedFavourite.AbrevName = GUILayout.TextField(this._selectedFavourite.AbrevName, this._ss.STYLE_NameBox, Array.Empty<GUILayoutOption>());
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditor_FactionSetup._locFile.Get("Header_LineDescription", "One line description...", true), null);
			this._selectedFavourite.OneLiner = GUILayout.TextField(this._selectedFavourite.OneLiner, this._ss.STYLE_DescriptionBox, Array.Empty<GUILayoutOption>());
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditor_FactionSetup._locFile.Get("Header_LargerDescription", "Larger (but still very small) description (optional)...", true), null);
			this._selectedFavourite.FullDescription = GUILayout.TextField(this._selectedFavourite.FullDescription, this._ss.STYLE_DescriptionBox, Array.Empty<GUILayoutOption>());
			MapEditorGuiCommon.DisplayHeader(MapInstanceEditor_FactionSetup._locFile.Format("Display_Blueprint", "Blueprint name is {0}", new object[]
			{
				this._selectedFavourite.BlueprintName
			}), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Display_Blueprint_Tip", "The blueprint name is used for selection of intel images in certain conditions and should be the same as the file name on disk of the vehicle.", true), 200f));
			// The alternate dropdown takes a selection predicate and a setter instead of a target
			// object, both closing over _selectedFavourite.
			this.DDM_FavouriteType.List((enumBlueprintType t) => this._selectedFavourite.Type == t, delegate(enumBlueprintType t)
			{
				this._selectedFavourite.Type = t;
			}, Array.Empty<GUILayoutOption>());
			this.DDM_FavouriteUsage.List((enumBlueprintUsage t) => this._selectedFavourite.Usage == t, delegate(enumBlueprintUsage t)
			{
				this._selectedFavourite.Usage = t;
			}, Array.Empty<GUILayoutOption>());
			// DDM_Designs is null only when FactionChanged last ran without a selected faction.
			// With a faction selected it is built from that faction's designs.
			if (this.DDM_Designs != null)
			{
				// The design is assigned through SetFactionDesign rather than by writing
				// FactionDesignId directly.
				this.DDM_Designs.List(new Func<FactionObjectId, bool>(t => this._selectedFavourite.FactionDesignId == t),new Action<FactionObjectId>(t => this._selectedFavourite.SetFactionDesign(t)), Array.Empty<GUILayoutOption>());
			}
			// The unlock time moves in steps of 60 seconds and is clamped at 0 or above. For
			// example, 30 minus one step is -30, which is clamped to 0.
			MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_FactionSetup._locFile.Get("Option_Unlock", "Unlock after [s]", true), (float)this._selectedFavourite.UnlockTime, 0, (float f) => f - 60f, (float f) => f + 60f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float f) => Mathf.Max(0f, f), delegate(float f)
			{
				this._selectedFavourite.UnlockTime = f;
			}, new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Option_Unlock_Tip", "Set the time through the instance at which this favourite will be unlocked and ready to use.", true), 200f), false);
			if (MapEditorGuiCommon.DeleteButton(MapInstanceEditor_FactionSetup._locFile.Get("Button_RemoveThisFavourite", "Remove this favourite", true), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Button_RemoveThisFavourite_Tip", "Permanently remove this favourite design", true), 200f)))
			{
				// Removes the favourite from the faction's list at once, with no confirmation, and
				// clears the selection so the edit panel closes.
				this._selectedFaction.Favourites.Favourites.Remove(this._selectedFavourite);
				this._selectedFavourite = null;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Lists the selected faction's favourites by their descriptor with toggle selection, plus
		/// a button that adds a blank favourite.
		/// </summary>
		private void Gui_BuildToolbarStuff_select()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_BuildingBarSelectPanel), new GUIContent(MapInstanceEditor_FactionSetup._locFile.Get("Area_FavouritesBarSelect", "Favourites bar select", true)), this.SO.STYLE_Panel);
			this._favouritesSelectScroll = GUILayout.BeginScrollView(this._favouritesSelectScroll, Array.Empty<GUILayoutOption>());
			for (int i = 0; i < this._selectedFaction.Favourites.Favourites.Count; i++)
			{
				FavouriteDesign favouriteDesign = this._selectedFaction.Favourites.Favourites[i];
				bool isSelected = this._selectedFavourite == favouriteDesign;
				// The descriptor is shown as it is, so braces in it are displayed literally.
				if (MapEditorGuiCommon.ObjectForSelection(favouriteDesign.GetDescriptor(), new SeltaVel.Ui.Tips.ToolTip(favouriteDesign.FullDescription, 200f), isSelected, false, false))
				{
					// Same toggle rule as the other lists. Clicking the selected favourite closes
					// its editor.
					this._selectedFavourite = (isSelected ? null : favouriteDesign);
				}
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_FactionSetup._locFile.Get("Button_NewFavourite", "Add a new favourite", true), new SeltaVel.Ui.Tips.ToolTip(MapInstanceEditor_FactionSetup._locFile.Get("Button_NewFavourite_Tip", "Add a new 'favourite design'. These are placed in the player's 'building shortcut bar' for him/her to use during the instance.", true), 200f)))
			{
				// The new default FavouriteDesign is selected straight away, so its editor opens
				// on the next pass.
				this._selectedFavourite = this._selectedFaction.Favourites.AddFavourite(new FavouriteDesign());
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Called only from the _selectedFaction setter. It rebuilds the design dropdown from the
		/// new faction's specification designs, or sets it to null when the faction is cleared.
		/// </summary>
		private void FactionChanged()
		{
			if (this._selectedFaction != null)
			{
				this.DDM_Designs = CommonDropDownMenus.FactionDesigns(this._selectedFaction.FactionSpec.Designs);
				return;
			}
			this.DDM_Designs = null;
		}

		/// <summary>
		/// Scroll offsets such as this one hold IMGUI scroll state between passes. Each is fed back
		/// into BeginScrollView and replaced with its result.
		/// </summary>
		private Vector2 _factionListScroll = new Vector2(0f, 0f);

		/// <summary>
		/// Cleared by the faction setter. It is set together with the faction on a marker click or
		/// by selection in the spawn list.
		/// </summary>
		private InstanceSpawnPoint _selectedSpawnPoint = null;

		private Vector2 _spawnPointScroll = new Vector2(0f, 0f);

		private SO_MapInstanceEditorFactionSetup _s = null;

		private SO_MapEditorFactionSetup _ss = null;

		/// <summary>
		/// Shared by the map-placement check in RegularUpdateEntry and the order text drawn in
		/// GUIEntry, both in the map reference frame.
		/// </summary>
		private FrameOrderDrawer _order = new FrameOrderDrawer(new MapReferenceFrame());

		/// <summary>
		/// Built with three functions: universal position to main-frame position, game position to
		/// map position, and the game-to-map scale. These place markers and stands on the map.
		/// </summary>
		private SymbolDrawer _symbol = new SymbolDrawer(new Func<Vector3d, Vector3>(PlanetList.MainFrame.UniversalPositionToFramePosition), new Func<Vector3, Vector3>(MapToWorld.GameToGameOnMap), new Func<float>(MapToWorld.ScaleGameToGameOnMap));

		private Vector2 _errorScroll = Vector2.zero;

		private Vector2 _setupScroll = Vector2.zero;

		private Vector2 _spawnPointEditScroll = new Vector2(0f, 0f);

		private FavouriteDesign _selectedFavourite;

		private Vector2 _favouritesSelectScroll;

		private Vector2 _favouriteEditScroll;

		/// <summary>
		/// Rebuilt by FactionChanged. It stays null until a faction has been selected at least
		/// once.
		/// </summary>
		private DropDownMenuAlt<FactionObjectId> DDM_Designs = null;
	}
}
