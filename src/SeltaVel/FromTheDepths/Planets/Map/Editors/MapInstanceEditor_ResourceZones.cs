/*
 * Lists, creates, edits, deletes and draws the resource zones of the current instance
 * specification in the map editor. Each regular update rebuilds circle symbols for the zones in
 * view. Their callbacks show tooltips and select a zone on click, and a right-click release on the
 * board then moves the selected zone. The GUI pass draws the zone list, the detail editor for the
 * selected zone, the symbol GUI and a controls hint. The selected-zone field ties these paths
 * together and is cleared whenever the panel becomes active.
 */
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Drawing;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Core.Logger;
using SeltaVel.Ui.Layouts;
using System;
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ui.Resources;
using SeltaVel.Ftd.Maps.Editors;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class MapInstanceEditor_ResourceZones : MapEditorSubGUI
	{
		/// <summary>
		/// Loaded once in the static constructor and shared by all instances; every label lookup
		/// passes a key plus default text.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Acts on whichever zone is passed to List. Items are matched by exact radius, so a radius
		/// other than 75, 125 or 175 shows no item as selected.
		/// </summary>
		private DropDownMenu<MapResourceZone> DDM_Radius;

		/// <summary>
		/// Its lines are cleared and rebuilt on every DrawZonesOnMap call, so it holds only the
		/// current frame's circles.
		/// </summary>
		private SymbolDrawer _symbol = null;

		private Vector2 _selectionScroll = Vector2.zero;

		/// <summary>
		/// Null means nothing is selected. A non-null value opens the details panel, adds the cyan
		/// highlight and makes right-click move this zone.
		/// </summary>
		private MapResourceZone _selectedZone = null;

		/// <summary>
		/// Scroll position of the details panel, kept separate from the selection list's scroll.
		/// </summary>
		Vector2 scroll;

		/// <summary>
		/// Supplies the panel rectangles used for the selection, edit and controls areas.
		/// </summary>
		SO_MapEditorResource _s = null;

		/// <summary>
		/// Supplies only the name and description text styles for the details panel.
		/// </summary>
		SO_MapEditorFactionSetup _ss = null;

		private bool ZoneSelected{ get{ return _selectedZone != null; } }

		static MapInstanceEditor_ResourceZones()
		{
			_locFile = Loc.GetFile("Maps_MapInstanceEditor_ResourceZones");
		}

		public MapInstanceEditor_ResourceZones( SO_MapEditor SO )
		{
			this.SO = SO;
			_s = LazyLoader.MapEditor_Resource.Get();
			_ss = LazyLoader.MapEditor_FactionSetup.Get();
			// The drawer is given the frame and map conversion functions it uses to place symbols.
			_symbol = new SymbolDrawer( PlanetList.MainFrame.UniversalPositionToFramePosition, MapToWorld.GameToGameOnMap, MapToWorld.ScaleGameToGameOnMap );
			SetupDropDownMenus();
		}

		public override void RegularUpdateEntry()
		{
			DrawZonesOnMap();
		}

		public override void OnGuiActive()
		{
			// The panel therefore always opens with no zone selected and the details panel hidden.
			_selectedZone = null;
		}

		public override void GUIEntry()
		{
			Gui_DisplayZoneSelection();
			Gui_DisplayZoneDetails();
			_symbol.GUIEntry();		

			if( _selectedZone != null )
			{
				// The hint appears only while a zone is selected, because right-click moves only
				// the selected zone.
				GUILayout.BeginArea( S.Unscale( _s.R_ControlsDescriptionPanel ), new GUIContent( _locFile.Get("Area_Controls", "Controls"), "t" ), SO.STYLE_Panel );
				GUILayout.Box( _locFile.Format("Box_RightClick", "Right click to move the selected zone ({0})", _selectedZone.Name ) );
				GUILayout.EndArea();
			}
		}

		public override void NotInUse()
		{
			_symbol.NotInUse();
		}

		void SetupDropDownMenus()
		{
			DDM_Radius = new DropDownMenu<MapResourceZone>();
			// Each item writes a fixed radius in metres into the zone when it is chosen.
			DDM_Radius.SetItems
			( 
				new DropDownMenuItem<MapResourceZone>()
				{
					Name= _locFile.Get("DropDown_Regular75", "Regular (75 metres)"),
					ToolTip = _locFile.Get("DropDown_Regular75_Tip","The regular resource zone size is 75 metres in radius, or 150 metres in diameter"),
					SelectFn = T => T.Radius = 75,
					IsSelectedFunction = T => ( T.Radius == 75 )
				},
				new DropDownMenuItem<MapResourceZone>()
				{
					Name = _locFile.Get("DropDown_Large125", "Large (125 metres)"),
					ToolTip = _locFile.Get("DropDown_Large125_Tip","The regular resource zone size is 125 metres in radius, or 250 metres in diameter"),
					SelectFn = T => T.Radius = 125,
					IsSelectedFunction = T => ( T.Radius == 125 ) 
				},
				new DropDownMenuItem<MapResourceZone>()
				{ 
					Name = _locFile.Get("DropDown_Huge175", "Huge (175 metres)"),
					ToolTip=_locFile.Get("DropDown_Huge175_Tip","The huge resource zone size is 175 metres in radius, or 350 metres in diameter"),
					SelectFn = T => T.Radius = 175,
					IsSelectedFunction = T => ( T.Radius == 175 ) 
				} 
			);
		}

		void DrawZonesOnMap()
		{
			_symbol.ClearLines();
			// Iterates by ZoneCount and indexes Zones, skipping null entries.
			for( int rzI = 0; rzI < InstanceSpecification.i.ResourceZones.ZoneCount; rzI++ )
			{
				MapResourceZone RZ = InstanceSpecification.i.ResourceZones.Zones[ rzI ];

				if( RZ != null )
				{
					Vector3 drawPosition = RZ.GamePosition;

					// Only zones within the on-screen test, with a margin of 200, get symbols, so
					// off-screen zones cannot show tips or be clicked.
					if( MapToWorld.IsGamePositionOnGui( drawPosition, 200 ) )
					{
						SymbolRequest sr = _symbol.AddCircle( drawPosition, Quaternion.identity, RZ.Radius, 20, Color.green, 2.0f );
						// RZ is declared inside the loop body, so each lambda captures its own
						// zone rather than the last one.
						sr.OnGUICallback = () => MouseIsOverRZ( RZ );
						sr.ButtonPressedCallback = () => MouseButtonPressedOnRZ( RZ );
						sr.ToolTipStringToUse = "F"+RZ.Id;

						if (RZ == _selectedZone)
						{
							// A second, thicker cyan circle is drawn over the green one to mark
							// the selection.
							_symbol.AddCircle( drawPosition, Quaternion.identity, RZ.Radius, 20, Color.cyan, 5.0f );
						}
					}					
				}
			}
			_symbol.Render();

			if( _selectedZone != null )
			{
				// Skipped while the mouse is over GUI, so clicks on panels do not move the zone.
				if(GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.OverGui)
				{
					Vector3d universeMousePos = MapCameraControl.GetUniverseMousePosition();
					BoardCoord pos = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord( universeMousePos );

					// Positions outside any valid board section are ignored.
					if( pos.IsValid )
					{
						// Fires on release of the right mouse button, not on press.
						if( Input.GetMouseButtonUp(1) )
						{
							_selectedZone.SetViaUniversePosition( universeMousePos );
						}
					}
				}
			}
		}

		void MouseIsOverRZ( MapResourceZone RZ )
		{
			TipDisplayer.Instance.SetTip(RZ.GetToolTip());
		}

		void MouseButtonPressedOnRZ( MapResourceZone RZ )
		{
			_selectedZone = RZ;
		}

		void Gui_DisplayZoneSelection()
		{
			GUILayout.BeginArea( S.Unscale( _s.R_SelectionPanel ), new GUIContent( _locFile.Get("Area_Selection", "Selection"), _locFile.Get("Area_Selection_Tip","Selection") ), SO.STYLE_Panel );
			_selectionScroll = GUILayout.BeginScrollView( _selectionScroll, SO.STYLE_ScrollView );

			foreach( MapResourceZone RZ in InstanceSpecification.i.ResourceZones.Zones )
			{
				string name = _locFile.Format("String_CoordName", "{0} {1}", RZ.BoardCoordinates.ToString(), RZ.Name );

				//Is it currently selected
				bool isSelected = ( RZ == _selectedZone );

				if( MapEditorGuiCommon.ObjectForSelection( name, new ToolTip( RZ.Description.ToString() ), isSelected ) )
				{
					// Clicking the already-selected entry deselects it, and clicking any other
					// entry selects that one.
					_selectedZone = ( isSelected ) ? null : RZ;
				}
			}

			if( MapEditorGuiCommon.NewButton( _locFile.Get("Button_AddNewResourceZone","Add new resource zone"), new ToolTip( _locFile.Get("Button_AddNewResourceZone_Tip","Add a resource zone that will appear in the bottom left corner of the map")) ) )
			{
				// The new zone is placed at universe position (0, 50, 0) and selected at once, so
				// its details open straight away.
				_selectedZone = InstanceSpecification.i.ResourceZones.AddNew( new Vector3d( 0, 50, 0 ) );
			}

			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		void Gui_DisplayZoneDetails()
		{
			if(!ZoneSelected) return;
			GUILayout.BeginArea( S.Unscale( _s.R_EditPanel ), new GUIContent( _locFile.Get("Area_Editor", "Editor"), _locFile.Get("Area_Editor_Tip","Editor") ), SO.STYLE_Panel );
			scroll = GUILayout.BeginScrollView( scroll );
				_selectedZone.Name.ScrapableEnglish = GUILayout.TextField(_selectedZone.Name.ScrapableEnglish, _ss.STYLE_NameBox);
				_selectedZone.Description.ScrapableEnglish = GUILayout.TextArea(_selectedZone.Description.ScrapableEnglish, _ss.STYLE_DescriptionBox);

				// Capacity moves in steps of 100 and is clamped to 10 to 1,000,000. For example,
				// 50 minus 100 gives -50, which clamps to 10.
				MapEditorGuiCommon.EditAttributePlusMinus( _locFile.Get("Option_MaterialCapacity", "Material Capacity"), _selectedZone.Material.Maximum, 0,
					t => ( t - 100 ),
					t => ( t + 100 ),
					t => t.ReturnIfSuccess(1000),
					t => Mathf.Clamp( t, 10, 1000000),
					t => _selectedZone.Material.Maximum = t,
					new ToolTip( _locFile.Get("Option_MaterialCapacity_Tip","Set the instantaneous capacity of the zone- it will refill to this amount") ) );

				MapEditorGuiCommon.EditAttributePlusMinus( _locFile.Get("Option_MaterialGrowth", "Material Growth (per second)"), _selectedZone.Material.Growth, 2,
					t => ( t - 1 ),
					t => ( t + 1 ),
					t => t.ReturnIfSuccess(1),
					t => Mathf.Clamp( t, 0, 1000000 ),
					t => _selectedZone.Material.Growth = t,
					new ToolTip( _locFile.Get("Option_MaterialGrowth_Tip","Set the growth per second of material. A wooden cube costs 1 material.") ) );

				// Steps of 0.1, clamped to 0 to 10.
				MapEditorGuiCommon.EditAttributePlusMinus( _locFile.Get("Option_ReplenishmentFactor", "Replenishment factor"), _selectedZone.ReplenishmentFactor, 2,
					t => ( t - 0.1f ),
					t => ( t + 0.1f ),
					t => t.ReturnIfSuccess(1),
					t => Mathf.Clamp( t, 0, 10 ),
					t => _selectedZone.ReplenishmentFactor = t,
					new ToolTip( _locFile.Get("Option_ReplenishmentFactor_Tip","The relative amount of material that is put back into this zone when materials are replenished to maintain a global material quantity.") ) );

				DDM_Radius.List( _selectedZone );

				if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_FocusOnThisRz", "Focus on this RZ"), new ToolTip( _locFile.Get("Button_FocusOnThisRz_Tip","Focus the map camera on this RZ") ) )) 
				{
					iCamera.CentreOnUniversePosition( _selectedZone.WorldPosition );
				}

				if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_RandomiseRz", "Randomise RZ"), new ToolTip( _locFile.Get("Button_RandomiseRz_Tip","Select random levels and growth rates") ))) 
				{
					RandomiseZone( _selectedZone );
				}

				if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteResourceZone","Delete Resource Zone"), new ToolTip( _locFile.Get("Button_DeleteResourceZone_Tip","Permanently delete this resource zone"))))
				{
					// After deletion the field is null, so the reserve editor below is guarded,
					// while the scroll view and area are still closed.
					InstanceSpecification.i.ResourceZones.RemoveZone(_selectedZone);
					_selectedZone = null;
				}

				if( _selectedZone != null )
				{
					// Reserve is edited as a float, with -1 as the lower bound. For example, 4000
					// minus 5000 gives -1000, which clamps to -1.
					MapEditorGuiCommon.EditAttributePlusMinus( _locFile.Get("Option_NaturalReserve", "Natural Reserve (set as -1 for unlimited)"), (float)_selectedZone.Material.ReserveAmount, 0,
						t => ( t - 5000 ),
						t => ( t + 5000 ),
						t => t.ReturnIfSuccess(-1),
						t => Mathf.Clamp( t, -1, 100000000 ),
						t => _selectedZone.Material.ReserveAmount = t,
						new ToolTip( _locFile.Get("Option_NaturalReserve_Tip","The maximum amount of material you'll ever get from this zone. Set as -1 for unlimited.") ) );
				}

			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		public static void RandomiseZone( MapResourceZone RZ )
		{
			// The integer Range excludes its upper bound, giving 100 to 4999. This is rounded to
			// the nearest hundred: 2349 becomes 23.49, then 23, then 2300, and 4999 becomes 5000.
			RZ.Material.Maximum = Mathf.Round(UnityEngine.Random.Range(100, 5000)/100f)*100;
			// The integer Range gives 1 to 4, so the rounding leaves the value unchanged.
			RZ.Material.Growth = Mathf.Round(UnityEngine.Random.Range(1, 5));
		}
	}
}
