/*
 * Runs the map editor's area tab, where world areas are listed, created, renamed, recoloured and
 * deleted, board sections are painted into areas, and each area's weather subscriptions are
 * edited. The constructor builds a border drawer, an area drop-down menu and an area-painting
 * brush. A drop-down item's SelectFn fills the brush's left-click BrushVar with a closure that
 * writes that area's id into a board section. Each paint marks the drawer stale and recomputes
 * area centres of mass, which place the on-map name labels. The selected area and selected
 * subscription are shared between panels, and selecting an area clears the subscription. Both
 * drop-downs are snapshots of the world lists, so OnGuiActive and area changes rebuild them.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	using SeltaVel.Core.Help;
	using SeltaVel.Core.Id;
	using SeltaVel.Core.Types;
	using SeltaVel.FromTheDepths.Game;
	using SeltaVel.Ftd.Maps.Editors;
	using SeltaVel.Ftd.Planets;
	using SeltaVel.Ftd.Planets.World;
	using SeltaVel.Ftd.Planets.World.Areas;
	using SeltaVel.Ftd.Planets.World.Layouts;
	using SeltaVel.Ftd.Planets.World.Weather;
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.ScriptableObjects;
	using SeltaVel.Ui.Layouts;
	using SeltaVel.Ui.Layouts.DropDowns;
	using SeltaVel.Ui.Resources;
	using SeltaVel.Ui.Special.PopUps;
	using SeltaVel.Ui.Tips;
	using UnityEngine;


	public class MapEditorAreaControl : MapEditorSubGUI
	{
		/// <summary>
		/// Loaded once by the static constructor and shared by every instance. Each Get or Format
		/// call passes a key and an English fallback text.
		/// </summary>
		public static ILocFile _locFile;

		static MapEditorAreaControl()
		{
			_locFile = Loc.GetFile("Maps_MapEditor_AreaControl");
		}


		/// <summary>
		/// Draws coloured borders around painted areas on the map. Setting UpToDate to false after
		/// any change to area membership or colour makes it redraw.
		/// </summary>
		public MapBoarderDrawer AreaDrawer
		{
			get;
			set;
		}

		/// <summary>
		/// Lists the areas; its item order matches WorldSpecification.i.Areas.Areas, and
		/// Gui_DisplayAreaSelection indexes items by that list position.
		/// </summary>
		private DropDownMenu<BrushVar> DDM_AreaSelect = null;
		private DropDownMenu<WeatherSubscription> DDM_WeatherSettings = null;
		private SO_MapEditorAreas _s = null;

		/// <summary>
		/// Owns the brushes and palette; its update, GUI and NotInUse calls are forwarded from this
		/// class's entry points.
		/// </summary>
		public IMapEdit iEdit;
		/// <summary>
		/// Kept so that picking an area in the selection panel can push the same choice into the
		/// brush's left-click value.
		/// </summary>
		private EditBrush _areaPainter;
		

		public MapEditorAreaControl(SO_MapEditor SO) : base()
		{
			// Supplies the panel rectangles and styles used by the GUI methods below.
			_s = LazyLoader.MapEditor_Areas.Get();

			this.SO = SO;
			iEdit = new MapEdit(SO);
			// Only sections whose AreaId is non-null with Id of zero or more are drawn. A border
			// runs where neighbouring AreaIds compare unequal, in the colour of the section's
			// area.
			AreaDrawer = new MapBoarderDrawer()
			{
				Width = 5,
				OkayToProcessFn = (MBS) => MBS.AreaId != null && MBS.AreaId.Id >= 0,
				ComparisonFn = (MBS1, MBS2) => MBS1.AreaId == MBS2.AreaId,
				ColorFn = MBS => MBS.Area.Color
			};	

			// Setup areas drop down menu:
			CreateDropDownMenuForAreas();

			// Create an editing brush
			EditBrush AreaPainter = new EditBrush(_locFile.Get("Brush_AreaPainter", "Area Painter"), // Name
												  new ToolTip(_locFile.Get("Brush_AreaPainter_Tip", "Left click to assign the board section to an area, right click to remove the association."), 200f), // Tool tip
												  _s.STYLE_AreaAssignBrush)	// Brush skin	
			{
				// Holds the current area choice: Value stores the chosen area's numeric id, and
				// BoardSectionFn is the closure that assigns it.
				LeftClickValue = new BrushVar() // In left click mode the brush var will be the area selection.
				{
					Name = _locFile.Get("Brush_AreaIndex", "Area index"),
					Used = true,
					BespokeGuiFn = (T) => DDM_AreaSelect.List(T) // bespoke GUI is the area selection drop down menu
				}, 
				PaletteSet = 2,
				UsedOnMapBoardSections = true
				
			};
			
			// Left click paints the section into the chosen area.
			AreaPainter.leftclick_fnBoardSection = (MBS, i) => 
			{ 
				// BoardSectionFn stays null until a drop-down item's SelectFn has run, and until
				// then a left click changes nothing.
				if (AreaPainter.LeftClickValue.BoardSectionFn != null)
				{
					AreaPainter.LeftClickValue.BoardSectionFn(MBS);
					AreaDrawer.UpToDate = false;
					// Centres of mass are recalculated after every stroke so the area labels
					// follow the painted sections.
					WorldSpecification.i.Areas.CalculateCentreOfMasses(WorldSpecification.i.BoardLayout);
				}
			};

			AreaPainter.rightclick_fnBoardSection = (MBS, i) => 
			{ 
				// Replaces the section's AreaId with a new ObjectId(false) instead of pointing it
				// at an area. It then refreshes the drawer and centres of mass the same way a left
				// click does.
				MBS.AreaId = new ObjectId(false);
				AreaDrawer.UpToDate = false;
				WorldSpecification.i.Areas.CalculateCentreOfMasses(WorldSpecification.i.BoardLayout);
			};

			iEdit.AddBrush(AreaPainter);
			// Pre-selects the first listed area so the brush has a BoardSectionFn before the user
			// picks one.
			DDM_AreaSelect.Items[0].SelectFn(AreaPainter.LeftClickValue);
		
			this._areaPainter = AreaPainter;

			// Setup drop down menu setting weather menu:
			SetupWeatherSettingDropDownMenu();
		}

		/// <summary>
		/// Sets up the drop down menu that allows the user to select a weather system for the world.
		/// </summary>
		public void SetupWeatherSettingDropDownMenu()
		{
			DDM_WeatherSettings = new DropDownMenu<WeatherSubscription>();
			// Slot 0 is reserved for "No link", so every weather i goes at i + 1. For example, 3
			// weathers give 4 items.
			DropDownMenuItem<WeatherSubscription>[] items = new DropDownMenuItem<WeatherSubscription>[WorldSpecification.i.Weather.Weathers.Count + 1];
			// Set array to new items
			items[0] = new DropDownMenuItem<WeatherSubscription>()
			{
				Name = _locFile.Get("DropDown_NoLink", "No link"),
				ToolTip = _locFile.Get("DropDown_NoLink_Tip", "Without a link this subscription does nothing"),
				
				IsSelectedFunction = t => t.SettingId == ObjectId.NoLinkage,
				SelectFn = t => t.SettingId = ObjectId.NoLinkage
			};

			for(int i = 0; i < WorldSpecification.i.Weather.Weathers.Count; i++)
			{
				// W is declared inside the loop body, so each item's lambdas capture their own
				// weather and not the last one.
				WeatherSettings W = WorldSpecification.i.Weather.Weathers[i];

				items[i + 1] = new DropDownMenuItem<WeatherSubscription>()
				{
					Name = W.Name,
					ToolTip = W.Description,
					
					IsSelectedFunction = t => W.Id == t.SettingId,
					SelectFn = t => t.SettingId = W.Id
				};						
			}

			DDM_WeatherSettings.SetItems(items);
		}

		/// <summary>
		/// Per-frame work: the brush update runs first, then the area borders are drawn.
		/// </summary>
		public override void RegularUpdateEntry()
		{
			iEdit.RegularUpdate_Entry();

			AreaDrawer.Render();
		}

		/// <summary>
		/// Draw order: the area list and palette come first. The edit panel appears only while an
		/// area is selected, followed by the map labels, the coordinate overlay and the teleport
		/// icon.
		/// </summary>
		public override void GUIEntry()
		{
			Gui_DisplayAreaSelection();

			if(AreaSelected)
			{
				Gui_DisplayAreaEdit();
			}

			Gui_DisplayAreasOnMap();
			StrategicMapControlPassiveGUI.GUI_CoordSystem();
			MapTeleporter.Instance.DisplayIcon(_s.R_TeleportIconPosition.Unscale());
		}

		/// <summary>
		/// Should be called once to generate the DDM_AreaSelect DropDownMenu. If you change Areas after
		/// the generation please call this again
		/// </summary>
		private void CreateDropDownMenuForAreas()
		{
			DDM_AreaSelect = new DropDownMenu<BrushVar>(SO.STYLE_DropDownBox, SO.STYLE_DropDownList);
			DropDownMenuItem<BrushVar>[] items = new DropDownMenuItem<BrushVar>[WorldSpecification.i.Areas.Areas.Count];
			
			for(int i = 0; i < WorldSpecification.i.Areas.Areas.Count; i++)
			{
				// Captured per iteration, so every item's SelectFn and IsSelectedFunction refer to
				// its own area.
				MapArea area = WorldSpecification.i.Areas.Areas[i];
				
				items[i] = new DropDownMenuItem<BrushVar>()
				{
					Name = area.Name.ToString(),
					ToolTip = area.Description.ToString(),
					SelectFn = T => 
					{
						T.BoardSectionFn = MBS => 
						{
							MBS.AreaId = area.Id;
						};

						// The numeric id is stored so IsSelectedFunction can tell which item is
						// current by comparing Value.
						T.Value = area.Id.Id;
					},
					IsSelectedFunction = T => T.Value == area.Id.Id
				};				
			}

			DDM_AreaSelect.SetItems(items);
		}

		public override void OnGuiActive()
		{
			// Rebuilds the borders from the current board state before drawing, because the areas
			// may have changed while this tab was inactive.
			AreaDrawer.Regenerate();
			AreaDrawer.Render();
			
			// If anything has been changed, e.g. if someone else has changed it, we have to reset the drop down menu.
			CreateDropDownMenuForAreas();
			SetupWeatherSettingDropDownMenu();
		}

		private void Gui_DisplayAreasOnMap()
		{
			// Display the names of the areas at the centres of masses of the boardsections  
			foreach(MapArea Area in WorldSpecification.i.Areas.Areas)
			{
				// An area painted on no board section gets no label.
				if(Area.BoardSectionCount > 0)
				{
					bool visible;
                    Vector2i v = MapToWorld.UniversePositionToGui(StaticCoordTransforms.BoardSectionToUniversalPosition(Area.CentreOfMass.x, Area.CentreOfMass.y), out visible);

					if(visible)
					{
						// The label is drawn in the area's own colour, at the GUI point converted
						// from the centre of mass, and scaled with the map camera's height.
						GuiCommon.DisplayCenteredMap(new GUIContent(Area.Name.ToString().ColorThisString(Area.Color)), LazyLoader.Map.Get().STYLE_AreaNames, (Vector2)v, MapCameraControl.Instance.GetHeight());
					}
				}
			}
		}

		// Selected area is stored at a point in which changes are affecting the area, no other logic should go
		// on elsewhere that affects the currently selected area. If we want to change areas we must first close
		// the current areas actions.
					
		private MapArea __selectedArea = null;
		/// <summary>
		/// The subscription whose editor panel is open. It always belongs to _selectedArea while
		/// that area stays selected.
		/// </summary>
		private WeatherSubscription _selectedSubscription = null;
				
		private MapArea _selectedArea
		{
			get
			{
				return __selectedArea;
			}
			set
			{
				// Clearing the subscription here stops an editor from staying open on a
				// subscription of the previously selected area.
				__selectedArea = value;
                this._selectedSubscription = null;
            }
		}

		private bool AreaSelected
		{
			get
			{
				return this._selectedArea != null;
			}
		}

		private Vector2 _scrollPosition = Vector2.zero;

		/// <summary>
		/// GUI displaying which areas exist in the world, it does not deal with what areas their 
		/// current properties.
		/// </summary>
		private void Gui_DisplayAreaSelection()
		{
			GUILayout.BeginArea(_s.R_AreaDisplayPanel.Unscale(), _locFile.Get("Area_Areas", "Areas"), SO.STYLE_Panel);
											
			_scrollPosition = GUILayout.BeginScrollView(_scrollPosition, SO.STYLE_ScrollView);
			
			for(int i = 0; i < WorldSpecification.i.Areas.Areas.Count; i++)				
			{
				MapArea Area = WorldSpecification.i.Areas.Areas[i];
				// Reference equality, so the match is on the exact MapArea object.
				bool selected = Area == _selectedArea;
												
				if(MapEditorGuiCommon.ObjectForSelection(Area.Name.ToString(), new ToolTip(Area.Description.ToString(), 200f), selected, false, false))
				{
					// Clicking the selected entry again deselects it, and clicking another entry
					// selects that one.
					_selectedArea = selected ? null : Area;
					// Index i in the area list is reused as the drop-down index. This relies on
					// DDM_AreaSelect having been built from the same list in the same order.
					if(_selectedArea != null) DDM_AreaSelect.Items[i].SelectFn(this._areaPainter.LeftClickValue);
				}
			}
								
			if(MapEditorGuiCommon.NewButton(_locFile.Get("Button_NewArea", "Add a new area"), new ToolTip(_locFile.Get("Button_NewArea_Tip", "Add a new area"), 200f)))
			{
				WorldSpecification.i.Areas.AddArea(new MapArea(_locFile.Get("Area_UnnamedArea", "Unnamed area"), _locFile.Get("Area_UnnamedArea_Desc", "Unwritten description")));
				// The menu is rebuilt right away so the new area has a drop-down item at its list
				// index before it can be clicked.
				CreateDropDownMenuForAreas();
			}
			
			GUILayout.EndScrollView();

		    GUILayout.EndArea();
    
			// Display brush editing
			iEdit.DisplayPalette(_s.R_Palette.Unscale(), 2);
			iEdit.Gui_Entry();
		}





		private void Gui_DisplayAreaEdit()
		{
			GUILayout.BeginArea(_s.R_AreaEditPanel.Unscale(), new GUIContent(_locFile.Get("Area_AreaEditor", "Area editor"), _locFile.Get("Area_AreaEditor_Tip", "area editor")), SO.STYLE_Panel);
			
            // The field's result is written back on every GUI pass, so typing edits the area's
            // name directly.
            this._selectedArea.Name.ScrapableEnglish = GUILayout.TextField(_selectedArea.Name.ScrapableEnglish, _s.STYLE_NameBox);			
			this._selectedArea.Description.ScrapableEnglish = GUILayout.TextArea(_selectedArea.Description.ScrapableEnglish, _s.STYLE_DescriptionBox);
			
			foreach(WeatherSubscription Subscription in _selectedArea.Weathers)
			{
				bool selected = Subscription == _selectedSubscription;
				WeatherSettings W = WorldSpecification.i.Weather.GetWeather(Subscription.SettingId);
				
				// Probability is shown as a rounded percentage, so 0.35 shows as 35%. When
				// GetWeather returns null for the subscription's SettingId, "Broken link" is shown
				// instead.
				if(MapEditorGuiCommon.ObjectForSelection(W != null ? _locFile.Format("String_MindurationSubscription", "{0} {1}%\t{2} -> {3}", W.Name, Mathf.Round(Subscription.Probability * 100), Subscription.MinDuration, Subscription.MaxDuration) : "Broken link", new ToolTip(W != null ? W.Description : "Broken link", 200f), selected, false, false))
				{
					_selectedSubscription = selected ? null : Subscription;
				}
			}
			
			if(MapEditorGuiCommon.NewButton(_locFile.Get("Button_WeatherSystem", "Add a subscription to a weather system"), new ToolTip(_locFile.Get("Button_WeatherSystem_Tip", "Subscribing an area to a weather system allows you to define the probability of encountering that weather system in the area, as well as the duration it will last for"), 200f)))
			{
				// The new subscription is selected at once, which opens its editor panel on the
				// same pass.
				_selectedSubscription = _selectedArea.AddWeatherSubscription();
			}

			if(MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_EditColor", "Edit color"), new ToolTip(_locFile.Get("Button_EditColor_Tip", "Click here to change the area color"), 200f), this._selectedArea.Color))
			{
                // The colour is applied later, in the popup's callback, and that callback is also
                // where the drawer is marked stale.
                GuiPopUp.Instance.Add(new PopupColor(this._selectedArea.Name.ToString(), this._selectedArea.Color, (Color c) => 
                                                                                    {
				                                                                       this._selectedArea.Color = c;
								                                                       AreaDrawer.UpToDate = false;
							                                                        }));
            }

			if(MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteArea", "Delete area"), new ToolTip(_locFile.Get("Button_DeleteArea_Tip", "Delete this area permanently"), 200f)))
			{
                // Stored in a local so the confirmation callback deletes the area that was
                // selected when the button was pressed.
                MapArea areaToDelete = this._selectedArea;
                GuiPopUp.Instance.Add(new PopupConfirmation(areaToDelete.Name.ToString(), _locFile.Format("Popup_AreYouSure", "Are you sure you want to delete <color=cyan>{0} </color>?", areaToDelete.Name), (bool b) =>
                                                                                                  {
				                                                                            if(b)
				                                                                            {
					                                                                            // The delete runs later in the popup callback and
					                                                                            // removes the area captured when the button was pressed.
					                                                                            WorldSpecification.i.Areas.RemoveArea(areaToDelete);
					                                                                            // Selection is cleared only if it still points at
					                                                                            // the deleted area, because the user may have picked
					                                                                            // another area before confirming.
					                                                                            if(this._selectedArea == areaToDelete) this._selectedArea = null;
					                                                                            AreaDrawer.UpToDate = false;
					                                                                            // Rebuilding keeps the drop-down indices in step
					                                                                            // with the shortened area list.
					                                                                            CreateDropDownMenuForAreas();
				                                                                            }
			                                                                            }));
            }
			
			GUILayout.EndArea();

			// Weather subscription editing (displayed to right if a subscription is being edited)

			if(_selectedSubscription != null)
				Gui_WeatherSubscription();
		}

		private void Gui_WeatherSubscription()
		{
			GUILayout.BeginArea(_s.R_WeatherSubscriptionPanel.Unscale(), _locFile.Get("Area_WeatherSubscriptionEditor", "Weather subscription editor"), SO.STYLE_Panel);
			
			DDM_WeatherSettings.List(_selectedSubscription);
			
			// Steps of 0.05, clamped to 0 to 10; the value is relative to the area's other
			// subscriptions.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_Probability", "Probability (relative)"), _selectedSubscription.Probability, 2, T => T - 0.05f, T => T + 0.05f, S => S.ReturnIfSuccess(0.1f), T => Mathf.Clamp(T, 0f, 10f), t => _selectedSubscription.Probability = t, new ToolTip(_locFile.Get("Option_Probability_Tip", "Change the relative probability of this weather system in the area.")), false);
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MinimumDuration", "Minimum Duration (seconds)"), _selectedSubscription.MinDuration, 2, T => T - 10, T => T + 10, S => S.ReturnIfSuccess(60), T => Mathf.Clamp(T, 0, 600), t => 
			{
                _selectedSubscription.MinDuration = t;
				// Keeps MaxDuration at least one second above MinDuration. For example, raising
				// Min to 100 while Max is 50 sets Max to 101.
				_selectedSubscription.MaxDuration = Mathf.Max(_selectedSubscription.MaxDuration, t + 1);
            }, new ToolTip(_locFile.Get("Option_MinimumDuration_Tip", "Change the minimum duration that this weather system can last")), false);
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MaximumDuration", "Maximum Duration (seconds)"), _selectedSubscription.MaxDuration, 2, T => T - 10, T =>T + 10, S => S.ReturnIfSuccess(60), T => Mathf.Clamp(T, 1, 600), t => 
			{
                _selectedSubscription.MaxDuration = t;
				// The mirror rule: lowering Max to 60 while Min is 90 sets Min to 59.
				_selectedSubscription.MinDuration = Mathf.Min(_selectedSubscription.MinDuration, t - 1);
            }, new ToolTip(_locFile.Get("Option_MaximumDuration_Tip", "Change the maximum duration that this weather system can last")), false);
			
			if(MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisWeatherSystemSubscription", "Delete this weather system subscription"), new ToolTip(_locFile.Get("Button_DeleteThisWeatherSystemSubscription_Tip", "Permanently delete this subscription to the the weather system"), 200f)))
			{
				_selectedArea.Weathers.Remove(_selectedSubscription);
				// Clears the selection so this panel is not drawn for a subscription the area no
				// longer holds.
				_selectedSubscription = null;
			}
			
			GUILayout.EndArea();
		}

		/// <summary>
		/// Passes the deactivation on to both the border drawer and the brush editor.
		/// </summary>
		public override void NotInUse()
		{
			AreaDrawer.NotInUse();
			iEdit.NotInUse();
		}
	}
}
