/*
 * Provides a map-editor panel for creating, selecting and editing the markers and locations of the
 * current instance specification, and for placing them on the map. GUIEntry draws the selector
 * list, then the edit panel for the selected marker, then the order text and symbols.
 * RegularUpdateEntry takes a placement order from the frame order drawer and writes its position
 * and rotation into the selected marker or location, then redraws a stand and an arrow for every
 * entry. The two selection fields are the state shared by the GUI and update paths, and the
 * selector code keeps at most one of them set. The objective dropdowns are built only in
 * OnGuiActive, so it has to run before a marker's objective choice is shown.
 */
using System;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Markers;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class MapInstanceEditor_Markers : MapEditorSubGUI
	{
		public MapInstanceEditor_Markers(SO_MapEditor so)
		{
			// The order drawer works in the map reference frame and turns map clicks into a
			// position and rotation that RegularUpdateEntry reads.
			this._orderDrawer = new FrameOrderDrawer(new MapReferenceFrame())
			{
				AltSetterSizeInWorld = 1000f
			};
			this._markerEditScroll = Vector2.zero;
			this._selectorScroll = new Vector2(0f, 0f);
			// The lambdas pass the game-to-map conversion and scale as delegates, so the symbol
			// drawer calls them each time it needs them rather than taking one value here.
			this._symbol = new SymbolDrawer(PlanetList.MainFrame.UniversalPositionToFramePosition, (Vector3 v) => MapToWorld.GameToGameOnMap(v), () => MapToWorld.ScaleGameToGameOnMap());
			// _s supplies the panel rectangles; _ss is the faction setup style asset, used here
			// only for the name and description text styles.
			this._s = LazyLoader.MapInstanceEditor_Marker.Get();
			this.SO = so;
			this._ss = LazyLoader.MapEditor_FactionSetup.Get();
			this._ddmMarkerType = new DropDownMenuAlt<MarkerType>(TextAnchor.MiddleCenter);
			// ObjectForAction is the value handed to the setter delegate when an item is picked in
			// List.
			this._ddmMarkerType.SetItems(new DropDownMenuAltItem<MarkerType>[]
			{
				new DropDownMenuAltItem<MarkerType>
				{
					Name = MapInstanceEditor_Markers._locFile.Get("DropDown_Ring", "Ring", true),
					ToolTip = MapInstanceEditor_Markers._locFile.Get("DropDown_Ring_Tip", "A solid ring that must be passed through to be activated", true),
					ObjectForAction = MarkerType.Ring
				},
				new DropDownMenuAltItem<MarkerType>
				{
					Name = MapInstanceEditor_Markers._locFile.Get("DropDown_BeaconFlare", "Beacon Flare", true),
					ToolTip = MapInstanceEditor_Markers._locFile.Get("DropDown_BeaconFlare_Tip", "A visual beacon effect that you must get within a certain range of", true),
					ObjectForAction = MarkerType.Flare
				}
			});
			this._ddmActivationType = new DropDownMenuAlt<MarkerAppearType>(TextAnchor.MiddleCenter);
			this._ddmActivationType.SetItems(new DropDownMenuAltItem<MarkerAppearType>[]
			{
				new DropDownMenuAltItem<MarkerAppearType>
				{
					Name = MapInstanceEditor_Markers._locFile.Get("DropDown_AlwaysPresent", "Always present", true),
					ToolTip = MapInstanceEditor_Markers._locFile.Get("DropDown_AlwaysPresent_Tip", "Present from the beginning of the instance", true),
					ObjectForAction = MarkerAppearType.Always
				},
				new DropDownMenuAltItem<MarkerAppearType>
				{
					Name = MapInstanceEditor_Markers._locFile.Get("DropDown_PresentAfterObjectiveMet", "Present after objective met", true),
					ToolTip = MapInstanceEditor_Markers._locFile.Get("DropDown_PresentAfterObjectiveMet_Tip", "Present once a (partial) objective is met", true),
					ObjectForAction = MarkerAppearType.ObjectiveMet
				}
			});
			this._ddmDeactivationType = new DropDownMenuAlt<MarkerDisappearType>(TextAnchor.MiddleCenter);
			this._ddmDeactivationType.SetItems(new DropDownMenuAltItem<MarkerDisappearType>[]
			{
				new DropDownMenuAltItem<MarkerDisappearType>
				{
					Name = MapInstanceEditor_Markers._locFile.Get("DropDown_NeverDeactivate", "Never deactivate", true),
					ToolTip = MapInstanceEditor_Markers._locFile.Get("DropDown_NeverDeactivate_Tip", "Will never deactivate", true),
					ObjectForAction = MarkerDisappearType.Never
				},
				new DropDownMenuAltItem<MarkerDisappearType>
				{
					Name = MapInstanceEditor_Markers._locFile.Get("DropDown_DisappearAfterObjectiveMet", "Disappear after objective met", true),
					ToolTip = MapInstanceEditor_Markers._locFile.Get("DropDown_DisappearAfterObjectiveMet_Tip", "Disappears after a (partial) objective is met", true),
					ObjectForAction = MarkerDisappearType.ObjectiveMet
				}
			});
		}

		/// <summary>
		/// Nothing is released when the panel is left; selection is reset in OnGuiActive instead.
		/// </summary>
		public override void NotInUse()
		{
		}

		public override void OnGuiActive()
		{
			// Selection is cleared on every activation, so no marker or location from an earlier
			// session keeps receiving map placements.
			this._selectedMarker = null;
			this._selectedLocation = null;
			this._ddmPartialObjectiveSelect = new DropDownMenuAlt<ObjectId>(TextAnchor.MiddleCenter);
			// The array is sized to the partial condition count, so an instance with no partial
			// conditions gets an empty menu. Each item is labelled with the description of the
			// condition as assessed against the current instance, and carries the condition Id as
			// its value.
			DropDownMenuAltItem<ObjectId>[] appearItems = new DropDownMenuAltItem<ObjectId>[InstanceSpecification.i.VictoryConditions.PartialConditions.Count];
			for (int i = 0; i < appearItems.Length; i++)
			{
				PartialCondition partialCondition = InstanceSpecification.i.VictoryConditions.PartialConditions[i];
				ConditionAssessment conditionAssessment = ConditionAssesser.AssessCondition(partialCondition.Settings, InstanceSpecification.i, AssessmentType.ActiveInstance);
				appearItems[i] = new DropDownMenuAltItem<ObjectId>
				{
					Name = conditionAssessment.GetDescription(),
					ToolTip = conditionAssessment.GetDescription(),
					ObjectForAction = partialCondition.Id
				};
			}
			this._ddmPartialObjectiveSelect.SetItems(appearItems);
			// A second menu object is built from the same conditions for the disappear choice.
			// Both lists are built only here, so a condition added while the panel is active shows
			// up only after the next activation.
			this._ddmPartialObjectiveSelect2 = new DropDownMenuAlt<ObjectId>(TextAnchor.MiddleCenter);
			DropDownMenuAltItem<ObjectId>[] disappearItems = new DropDownMenuAltItem<ObjectId>[InstanceSpecification.i.VictoryConditions.PartialConditions.Count];
			for (int j = 0; j < disappearItems.Length; j++)
			{
				PartialCondition partialCondition = InstanceSpecification.i.VictoryConditions.PartialConditions[j];
				ConditionAssessment conditionAssessment = ConditionAssesser.AssessCondition(partialCondition.Settings, InstanceSpecification.i, AssessmentType.ActiveInstance);
				disappearItems[j] = new DropDownMenuAltItem<ObjectId>
				{
					Name = conditionAssessment.GetDescription(),
					ToolTip = conditionAssessment.GetDescription(),
					ObjectForAction = partialCondition.Id
				};
			}
			this._ddmPartialObjectiveSelect2.SetItems(disappearItems);
		}

		public override void GUIEntry()
		{
			// The selector runs first, so a click there that selects, deselects or adds a marker
			// is already seen by the null check below in the same GUI pass.
			this.Gui_MarkerSelector();
			if (this._selectedMarker != null)
			{
				this.Gui_MarkerEdit();
			}
			// Order text and symbol GUI are drawn every pass, whether or not anything is selected.
			this._orderDrawer.GUI_DrawOrderText();
			this._symbol.GUIEntry();
		}

		private void Gui_MarkerEdit()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_EditPanel), MapInstanceEditor_Markers._locFile.Get("Area_MarkerEditor", "Marker Editor", true), this.SO.STYLE_Panel);
			this._markerEditScroll = GUILayout.BeginScrollView(this._markerEditScroll, new GUILayoutOption[0]);
			// In immediate-mode GUI the field returns the edited text each pass, and it is written
			// straight back to the marker.
			this._selectedMarker.Name = GUILayout.TextField(this._selectedMarker.Name, this._ss.STYLE_NameBox, new GUILayoutOption[0]);
			this._selectedMarker.Description = GUILayout.TextArea(this._selectedMarker.Description, this._ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
			// List takes a predicate that marks the current item and a setter that is called with
			// the picked value.
			this._ddmMarkerType.List((MarkerType t) => this._selectedMarker.Type == t, delegate(MarkerType t)
			{
				this._selectedMarker.Type = t;
			}, new GUILayoutOption[0]);
			// FirstTypeArguement has a meaning that depends on the type: elevation for a ring,
			// activation range for a flare. Changing the type keeps the stored number, so a ring
			// elevation of 90 becomes a flare range of 90.
			if (this._selectedMarker.Type == MarkerType.Ring)
			{
				// The delegates step by 5, turn unparsable text into 0 and clamp to 0..90 degrees;
				// for example 88 + 5 = 93 is clamped to 90.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Markers._locFile.Get("Option_Elevation", "Elevation", true), this._selectedMarker.FirstTypeArguement, 0, (float t) => t - 5f, (float t) => t + 5f, (StringToNumConversion t) => t.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 90f), delegate(float t)
				{
					this._selectedMarker.FirstTypeArguement = t;
				}, new ToolTip(MapInstanceEditor_Markers._locFile.Get("Option_Elevation_Tip", "90 degrees will make this marker flat in the horizontal plane. 0 for a vertically standing marker", true), 200f), false);
			}
			if (this._selectedMarker.Type == MarkerType.Flare)
			{
				// Here the clamp is 1..1000, so 3 - 5 = -2 becomes 1, and unparsable text gives 0,
				// which becomes 1.
				MapEditorGuiCommon.EditAttributePlusMinus(MapInstanceEditor_Markers._locFile.Get("Option_Range", "Range to activate", true), this._selectedMarker.FirstTypeArguement, 0, (float t) => t - 5f, (float t) => t + 5f, (StringToNumConversion t) => t.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 1f, 1000f), delegate(float t)
				{
					this._selectedMarker.FirstTypeArguement = t;
				}, new ToolTip(MapInstanceEditor_Markers._locFile.Get("Option_Range_Tip", "Range between flare and beacon before it is activated", true), 200f), false);
			}
			this._ddmActivationType.List((MarkerAppearType t) => this._selectedMarker.AppearType == t, delegate(MarkerAppearType t)
			{
				this._selectedMarker.AppearType = t;
			}, new GUILayoutOption[0]);
			// The objective picker is shown only for ObjectiveMet. AppearId is left unchanged when
			// the type is switched back to Always.
			if (this._selectedMarker.AppearType == MarkerAppearType.ObjectiveMet)
			{
				this._ddmPartialObjectiveSelect.List((ObjectId t) => this._selectedMarker.AppearId == t, delegate(ObjectId t)
				{
					this._selectedMarker.AppearId = t;
				}, new GUILayoutOption[0]);
			}
			this._ddmDeactivationType.List((MarkerDisappearType t) => this._selectedMarker.DisappearType == t, delegate(MarkerDisappearType t)
			{
				this._selectedMarker.DisappearType = t;
			}, new GUILayoutOption[0]);
			// The disappear objective is picked separately from the appear objective, through its
			// own menu and its own Id field.
			if (this._selectedMarker.DisappearType == MarkerDisappearType.ObjectiveMet)
			{
				this._ddmPartialObjectiveSelect2.List((ObjectId t) => this._selectedMarker.DisappearId == t, delegate(ObjectId t)
				{
					this._selectedMarker.DisappearId = t;
				}, new GUILayoutOption[0]);
			}
			if (MapEditorGuiCommon.DeleteButton(MapInstanceEditor_Markers._locFile.Get("Button_Delete", "Delete", true), new ToolTip(MapInstanceEditor_Markers._locFile.Get("Button_Delete_Tip", "Permanently remove this marker", true), 200f)))
			{
				// Removing the marker and clearing the selection hides the edit panel from the
				// next pass. Only the layout End calls follow, so nothing after this reads the
				// cleared field.
				InstanceSpecification.i.MarkerSystem.Markers.Remove(this._selectedMarker);
				this._selectedMarker = null;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		private void Gui_MarkerSelector()
		{
			GUILayout.BeginArea(S.Unscale(this._s.R_SelectPanel), MapInstanceEditor_Markers._locFile.Get("Area_MarkerSelection", "Marker Selection", true), this.SO.STYLE_Panel);
			this._selectorScroll = GUILayout.BeginScrollView(this._selectorScroll, new GUILayoutOption[0]);
			foreach (InstanceMarker instanceMarker in InstanceSpecification.i.MarkerSystem.Markers)
			{
				// Selection is compared by reference.
				bool isSelected = instanceMarker == this._selectedMarker;
				if (MapEditorGuiCommon.ObjectForSelection(instanceMarker.Name, new ToolTip(instanceMarker.Description, 200f), isSelected, false, false))
				{
					// Clicking the selected entry deselects it. Clicking any other entry selects
					// it and clears the location, so only one object takes map orders.
					this._selectedMarker = (isSelected ? null : instanceMarker);
					this._selectedLocation = null;
				}
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Markers._locFile.Get("Button_AddNewMarker", "Add new marker", true), new ToolTip(MapInstanceEditor_Markers._locFile.Get("Button_AddNewMarker_Tip", "Add another new marker", true), 200f)))
			{
				// A newly added marker is selected at once and any selected location is cleared, so
				// only one object takes map clicks.
				this._selectedMarker = InstanceSpecification.i.MarkerSystem.AddNew(new InstanceMarker());
				this._selectedLocation = null;
			}
			// A 50-pixel gap separates the marker list from the location list.
			GUILayout.Space(50f);
			foreach (InstanceLocation instanceLocation in InstanceSpecification.i.MarkerSystem.Locations)
			{
				bool isSelected = instanceLocation == this._selectedLocation;
				if (MapEditorGuiCommon.ObjectForSelection(instanceLocation.Name, new ToolTip(instanceLocation.Description, 200f), isSelected, false, false))
				{
					// This mirrors the marker case: selecting a location clears the selected
					// marker.
					this._selectedLocation = (isSelected ? null : instanceLocation);
					this._selectedMarker = null;
				}
			}
			if (MapEditorGuiCommon.NewButton(MapInstanceEditor_Markers._locFile.Get("Button_AddNewLocation", "Add new location", true), new ToolTip(MapInstanceEditor_Markers._locFile.Get("Button_AddNewLocation_Tip", "Add another new location", true), 200f)))
			{
				// A new location is selected at once and the marker selection is cleared, as for
				// new markers.
				this._selectedLocation = InstanceSpecification.i.MarkerSystem.AddNew(new InstanceLocation());
				this._selectedMarker = null;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		public override void RegularUpdateEntry()
		{
			// Symbol lines are cleared and rebuilt on every update, so removed or moved entries
			// never leave stale drawings.
			this._symbol.ClearLines();
			if (this._selectedMarker != null || this._selectedLocation != null)
			{
				// Orders are checked only while something is selected. The board's sensible
				// maximum altitude is passed as the altitude bound for the order.
				OrderPositionAndRotation orderPositionAndRotation = this._orderDrawer.CheckForOrder(new MapReferenceFrame(), WorldSpecification.i.BoardLayout.SensibleMaximumAltitude, Vector3.zero, false);
				if (orderPositionAndRotation != null)
				{
					// The marker takes precedence if both are set, though the selector code never
					// leaves both set.
					if (this._selectedMarker != null)
					{
						// The order position is in map-frame coordinates and is converted to
						// universal coordinates before it is stored.
						Vector3d worldPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(orderPositionAndRotation.Position);
						this._selectedMarker.WorldPosition = worldPosition;
						this._selectedMarker.WorldRotation = orderPositionAndRotation.Rotation;
					}
					else if (this._selectedLocation != null)
					{
						Vector3d worldPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(orderPositionAndRotation.Position);
						this._selectedLocation.WorldPosition = worldPosition;
						this._selectedLocation.WorldRotation = orderPositionAndRotation.Rotation;
					}
				}
			}
			foreach (InstanceMarker instanceMarker in InstanceSpecification.i.MarkerSystem.Markers)
			{
				// Stored universal positions are converted back to frame positions for drawing.
				// Markers are green and locations red, and each arrow points 50 units along the
				// entry's rotated forward axis.
				Vector3 position = PlanetList.MainFrame.UniversalPositionToFramePosition(instanceMarker.WorldPosition);
				this._symbol.AddVerticalStand(position, Color.green, 2f);
				this._symbol.AddArrow(position, position + instanceMarker.WorldRotation * (Vector3.forward * 50f), Color.green, 2f);
			}
			foreach (InstanceLocation instanceLocation in InstanceSpecification.i.MarkerSystem.Locations)
			{
				Vector3 position = PlanetList.MainFrame.UniversalPositionToFramePosition(instanceLocation.WorldPosition);
				this._symbol.AddVerticalStand(position, Color.red, 2f);
				this._symbol.AddArrow(position, position + instanceLocation.WorldRotation * (Vector3.forward * 50f), Color.red, 2f);
			}
			// Render runs after every line has been added for this update.
			this._symbol.Render();
		}

		/// <summary>
		/// One localisation file is shared by all instances. Each Get call gives a key and an
		/// English fallback text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Maps_MapInstanceEditor_Markers");

		private readonly SO_MapInstanceEditor_Marker _s;

		private readonly SO_MapEditorFactionSetup _ss;

		private readonly DropDownMenuAlt<MarkerType> _ddmMarkerType;

		private readonly DropDownMenuAlt<MarkerAppearType> _ddmActivationType;

		private readonly DropDownMenuAlt<MarkerDisappearType> _ddmDeactivationType;

		/// <summary>
		/// These are not readonly because OnGuiActive rebuilds them from the current partial
		/// conditions on each activation.
		/// </summary>
		private DropDownMenuAlt<ObjectId> _ddmPartialObjectiveSelect;

		private DropDownMenuAlt<ObjectId> _ddmPartialObjectiveSelect2;

		/// <summary>
		/// At most one of _selectedMarker and _selectedLocation is non-null; every selector path
		/// that sets one clears the other.
		/// </summary>
		private InstanceMarker _selectedMarker;

		private InstanceLocation _selectedLocation;

		private readonly FrameOrderDrawer _orderDrawer;

		/// <summary>
		/// The scroll positions are kept in fields so they persist across GUI passes.
		/// </summary>
		private Vector2 _markerEditScroll;

		private Vector2 _selectorScroll;

		private readonly SymbolDrawer _symbol;
	}
}
