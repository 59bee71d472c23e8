/*
 * Lets the map editor place each board section's garrison points (the default water nodes and the
 * optional land nodes) and shows cached travel distances around the cursor. GUIEntry draws the
 * mode toggles and the distance-cache button. Each update, RegularUpdateEntry rebuilds the line
 * drawing: it draws every node, lets the order drawer move or clear a node on the board under the
 * cursor, raises water nodes to the terrain surface, and adds distance lines before rendering. The
 * mode in _changeType is shared by all of these steps; it picks which node an order edits and
 * which distance type is drawn.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Frames;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Distances;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;


namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public class MapEditorGarrison : MapEditorSubGUI
	{
		/// <summary>
		/// Loaded once by the static constructor; each Get call passes fallback English text
		/// alongside its key.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Collects the lines and markers built in each RegularUpdateEntry and renders them.
		/// </summary>
		private SymbolDrawer _symbol;

		/// <summary>
		/// Turns mouse input into a placed position; it draws its order text in GUIEntry and is
		/// queried in DrawAllGarrisonPositions.
		/// </summary>
		private FrameOrderDrawer _order;


		/// <summary>
		/// Current editing mode, Water by default from the constructor.
		/// </summary>
		public MapEditorGarrison.GarrisonChangeTypes _changeType;


		static MapEditorGarrison()
		{
			MapEditorGarrison._locFile = Loc.GetFile("Maps_MapEditor_Garrison");
		}


		public override void GUIEntry()
		{
			this._order.GUI_DrawOrderText();
			GUILayout.BeginArea(new Rect(0f, 60f, 300f, 200f), GUI.skin.window);
			// Each toggle shows as checked when its mode is current, and a true result makes that
			// mode current, so the three toggles act as a single choice.
			if (MapEditorGuiCommon.BoolEditor(MapEditorGarrison._locFile.Get("Input_DefaultLocations", "Default locations", true), this._changeType == MapEditorGarrison.GarrisonChangeTypes.Water, new ToolTip(MapEditorGarrison._locFile.Get("Input_DefaultLocations_Tip", "Change the default 'nodes'. These are the points that the AI will move fleets through as they get around the map. The default nodes should be in water and allow easy movement between neighbours.", true), 200f)))
			{
				this._changeType = MapEditorGarrison.GarrisonChangeTypes.Water;
			}
			if (MapEditorGuiCommon.BoolEditor(MapEditorGarrison._locFile.Get("Input_LandLocations", "Land locations", true), this._changeType == MapEditorGarrison.GarrisonChangeTypes.Land, new ToolTip(MapEditorGarrison._locFile.Get("Input_LandLocations_Tip", "Change the optional land 'nodes'. These are the points used when the AI is moving land locked units around.", true), 200f)))
			{
				this._changeType = MapEditorGarrison.GarrisonChangeTypes.Land;
			}
			if (MapEditorGuiCommon.BoolEditor(MapEditorGarrison._locFile.Get("Option_Land", "Land (remove)", true), this._changeType == MapEditorGarrison.GarrisonChangeTypes.LandRemove, new ToolTip(MapEditorGarrison._locFile.Get("Option_Land_Tip", "Remove the optional land 'nodes'.", true), 200f)))
			{
				this._changeType = MapEditorGarrison.GarrisonChangeTypes.LandRemove;
			}
			if (MapEditorGuiCommon.StandardButton(MapEditorGarrison._locFile.Get("Button_CacheDistancesInPlanet", "Cache distances in planet (save first)", true), new ToolTip(MapEditorGarrison._locFile.Get("Button_CacheDistancesInPlanet_Tip", "Your planet must have cached distances calculated if you want the AI to be able to cleverly move it's fleets around. This process takes about 20 minutes for Neter. A pop up box will show when it is done. It is recommended you save any changes before beginning this process as it's quite intensive and lengthy.", true), 200f)))
			{
				// The popup below is queued only after this calculation call returns, and the
				// results are added to the world specification.
				new DistanceCalculator(WorldSpecification.i).CalculateAllDistanceAndAddToWorld();
				GuiPopUp.Instance.Add(new PopupInfo(MapEditorGarrison._locFile.Get("Popup_CalculationCompleteSave", "Calculation complete - save your planet now", true), MapEditorGarrison._locFile.Get("Popup_CalculationCompleteSave_Tip", "The calculation has been completed. Save your planet now before you lose the data", true)));
			}
			GUILayout.EndArea();
		}


		public override void NotInUse()
		{
			// Forwards the inactive notice to the symbol drawer.
			this._symbol.NotInUse();
		}


		public override void RegularUpdateEntry()
		{
			// Lines are rebuilt from scratch each update, so clearing must come before any drawing
			// step and Render must come last. Clamping runs after placement, so a node moved this
			// update is drawn at its clamped height from the next update on.
			this._symbol.ClearLines();
			this.DrawAllGarrisonPositions();
			this.ErrorCheckGarrisonPositions();
			this.DrawDistances();
			this._symbol.Render();
		}


		private void DrawDistances()
		{
			Vector3 gameWorldMousePosition = MapCameraControl.GetGameWorldMousePosition();
			Vector3d universalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(gameWorldMousePosition);
			WorldTerrainCoord worldTerrainCoord = StaticCoordTransforms.UniversalPositionToTerrainCoord(universalPosition);
			if (worldTerrainCoord.Error)
			{
				return;
			}
			// LandRemove mode keeps the Flying default.
			DistanceType type = DistanceType.Flying;
			if (this._changeType == MapEditorGarrison.GarrisonChangeTypes.Land)
			{
				type = DistanceType.Landlocked;
			}
			else if (this._changeType == MapEditorGarrison.GarrisonChangeTypes.Water)
			{
				type = DistanceType.Waterlocked;
			}
			// Offset that shifts signed editor terrain coordinates into the zero-based indices the
			// distance cache uses; eastWestOffset is east-west, northSouthOffset north-south, and both are added back
			// before each GetDistance call.
			int eastWestOffset = WorldSpecification.i.BoardLayout.TerrainsPerBoard * StaticWorld.GetBoardSectionOffset(0) + StaticWorld.GetTerrainOffset();
			int northSouthOffset = WorldSpecification.i.BoardLayout.TerrainsPerBoard * StaticWorld.GetBoardSectionOffset(1) + StaticWorld.GetTerrainOffset();
			// A coordinate is in range when adding its offset lands it in [0, terrain count). For
			// example, with offset 10 and count 20, east-west values from -10 to 9 pass.
			int minEastWest = -eastWestOffset;
			int minNorthSouth = -northSouthOffset;
			int eastWestEnd = WorldSpecification.i.BoardLayout.EastWestTerrainCount - eastWestOffset;
			int northSouthEnd = WorldSpecification.i.BoardLayout.NorthSouthTerrainCount - northSouthOffset;
			worldTerrainCoord = new WorldTerrainCoord(worldTerrainCoord.EastWest, worldTerrainCoord.NorthSouth);
			Vector3d cursorTerrainPosition = StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent(worldTerrainCoord);
			// Both ends are flattened to zero height so the straight-line distance is horizontal
			// only.
			cursorTerrainPosition.y = 0.0;
			var distanceCalculation = WorldSpecification.i.Distances.GetDistanceCalculation();
			if (!distanceCalculation.IsValid)
			{
				return;
			}
			// Samples the 5 by 5 block of terrain cells centred on the cursor cell.
			for (int i = worldTerrainCoord.EastWest - 2; i <= worldTerrainCoord.EastWest + 2; i++)
			{
				for (int j = worldTerrainCoord.NorthSouth - 2; j <= worldTerrainCoord.NorthSouth + 2; j++)
				{
					if (i >= minEastWest && i < eastWestEnd && j >= minNorthSouth && j < northSouthEnd)
					{
						double distance = distanceCalculation.GetDistance(type, worldTerrainCoord.EastWest + eastWestOffset, worldTerrainCoord.NorthSouth + northSouthOffset, i + eastWestOffset, j + northSouthOffset);
						// Only positive cached distances get a line, which also keeps the colour
						// ratio below from dividing by zero.
						if (distance > 0.0)
						{
							WorldTerrainCoord coordinates = new WorldTerrainCoord(i, j);
							Vector3d otherTerrainPosition = StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent(coordinates);
							otherTerrainPosition.y = 0.0;
							double straightDistance = Vector3d.Distance(cursorTerrainPosition, otherTerrainPosition);
							// Colour is the ratio of straight-line distance to cached travel
							// distance: a ratio near 1 draws green (direct route) and a low ratio
							// draws red (long detour). With straightDistance = 600 and distance = 1000 the
							// colour is (0.4, 0.6, 0).
							Color color = new Color((float)(1.0 - straightDistance / distance), (float)(straightDistance / distance), 0f);
							// A cached distance more than 1% shorter than the straight line
							// overrides the colour with blue. For example, a straight distance of
							// 1000 with a cached distance of 980 gives 990 > 980.
							if (straightDistance * 0.99 > distance)
							{
								color = new Color(0f, 0f, 1f);
							}
							this._symbol.AddLine(cursorTerrainPosition, otherTerrainPosition, color, 2f);
						}
					}
				}
			}
		}


		private Vector3 GetGarrisonPosition(BoardCoord coord)
		{
			// Garrison locations are offsets from the board section's universal position, as the
			// drawing code adds them to it.
			MapBoardSection boardSection = coord.BoardSection;
			if (boardSection != null)
			{
				if (this._changeType == MapEditorGarrison.GarrisonChangeTypes.Land)
				{
					Vector3? landGarrisonLocation = boardSection.LandGarrisonLocation;
					// In Land mode a board without a land node falls back to its water node; a
					// null board section gives Vector3.zero.
					return (landGarrisonLocation != null) ? landGarrisonLocation.GetValueOrDefault() : boardSection.GarrisonLocation;
				}
				return boardSection.GarrisonLocation;
			}
			return Vector3.zero;
		}


		public override void OnGuiActive()
		{
		}


		private void ErrorCheckGarrisonPositions()
		{
			WorldSpecification.i.BoardLayout.AllBoardsFn(delegate(MapBoardSection MBS)
			{
				// Runs for every board on every update, lifting the water node so it never sits
				// below terrain. A node at y = -20 over terrain altitude 15 becomes y = 15; higher
				// nodes keep their height. Land nodes are not adjusted here.
				Vector3d garrisonPosition = StaticCoordTransforms.BoardSectionToUniversalPosition(MBS) + MBS.GarrisonLocation;
				float terrainAltitude = StaticTerrainAltitude.AltitudeForUniversalPosition(garrisonPosition);
				MBS.SetGarrisonLocation(new Vector3(MBS.GarrisonLocation.x, Mathf.Max(MBS.GarrisonLocation.y, terrainAltitude), MBS.GarrisonLocation.z));
			});
		}


		private void DrawAllGarrisonPositions()
		{
			WorldSpecification.i.BoardLayout.AllBoardsFn(delegate(MapBoardSection MBS)
			{
				Vector3d waterPoint = StaticCoordTransforms.BoardSectionToUniversalPosition(MBS) + MBS.GarrisonLocation;
				Vector3 position = PlanetList.MainFrame.UniversalPositionToFramePosition(waterPoint);
				// Water nodes are drawn cyan and land nodes red, each with a circle and a vertical
				// stand.
				this._symbol.AddTargettingCircle(position, Color.cyan);
				this._symbol.AddVerticalStand(position, Color.cyan, 2f);
				if (MBS.LandGarrisonLocation != null)
				{
					Vector3d landPoint = StaticCoordTransforms.BoardSectionToUniversalPosition(MBS) + MBS.LandGarrisonLocation.Value;
					Vector3 landPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(landPoint);
					this._symbol.AddTargettingCircle(landPosition, Color.red);
					this._symbol.AddVerticalStand(landPosition, Color.red, 2f);
				}
			});
			Vector3 gameWorldMousePosition = MapCameraControl.GetGameWorldMousePosition();
			Vector3d vec = PlanetList.MainFrame.FramePositionToUniversalPosition(gameWorldMousePosition);
			// Only the board section under the mouse can be edited; if the mouse is off the board
			// layout, nothing is changed.
			BoardCoord boardCoord = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord(vec);
			if (!boardCoord.IsValid)
			{
				return;
			}
			MapBoardSection boardSection = boardCoord.BoardSection;
			Vector3d v = StaticCoordTransforms.BoardSectionToUniversalPosition(boardSection) + boardSection.GarrisonLocation;
			Vector3 pos = PlanetList.MainFrame.UniversalPositionToFramePosition(v);
			// The board's current water node serves as the reference position, and the height
			// argument is twice WorldHeightAndDepth. A null result means no order was given in
			// this update.
			OrderPositionAndRotation orderPositionAndRotation = this._order.CheckForOrder(null, (float)(2 * WorldSpecification.i.BoardLayout.WorldHeightAndDepth), pos, false);
			if (orderPositionAndRotation != null)
			{
				Vector3d universalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(orderPositionAndRotation.Position);
				// Converts the chosen point back into an offset relative to the board section,
				// narrowed to single precision for storage.
				Vector3 position = (universalPosition - StaticCoordTransforms.BoardSectionToUniversalPosition(boardSection)).ToSingle();
				if (this._changeType == MapEditorGarrison.GarrisonChangeTypes.Water)
				{
					boardSection.SetGarrisonLocation(position);
					return;
				}
				if (this._changeType == MapEditorGarrison.GarrisonChangeTypes.Land)
				{
					boardSection.SetLandGarrisonLocation(new Vector3?(position));
					return;
				}
				// Only LandRemove mode reaches here; it clears the land node, so the board reverts
				// to having only its water node.
				boardSection.SetLandGarrisonLocation(null);
			}
		}


		public MapEditorGarrison()
		{
			// The symbol drawer is given the main frame's universal-to-frame conversion and the
			// map scaling transforms used to place its lines.
			this._symbol = new SymbolDrawer(PlanetList.MainFrame.UniversalPositionToFramePosition, MapToWorld.GameToGameOnMap, MapToWorld.ScaleGameToGameOnMap);
			// Holding Shift adds extra waypoints, and the altitude setter is sized to 500 world
			// units.
			this._order = new FrameOrderDrawer(new MapReferenceFrame())
			{
				ShiftAddsAdditionalWaypoint = true,
				AltSetterSizeInWorld = 500f
			};
			this._changeType = MapEditorGarrison.GarrisonChangeTypes.Water;
		}


		/// <summary>
		/// Water edits the default nodes and shows Waterlocked distances, Land edits the land nodes
		/// and shows Landlocked distances, and LandRemove clears land nodes and shows Flying
		/// distances.
		/// </summary>
		public enum GarrisonChangeTypes
		{
			Water,
			Land,
			LandRemove
		}

	}
}
