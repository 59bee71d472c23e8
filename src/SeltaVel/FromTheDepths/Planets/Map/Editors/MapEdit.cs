/*
 * Holds the map editor's palette of brushes and applies the selected brush to terrain tiles, tile
 * edges or board sections under the mouse. RegularUpdate_Entry draws an on-map preview of the
 * brush and, unless the mouse is over GUI or a popup, applies it while a mouse button is held.
 * Gui_Entry draws the slider panel for the brush settings and per-tile labels. Preview, labels and
 * edits all go through the same three iterators: CallTerrainFn, CallTerrainEdgeFn and
 * CallBoardSectionFunction. These find the affected cells, weight them by distance and hand each
 * one to a delegate that either draws or edits. Terrain edits call PrepForPartialChange on the
 * shared map generator first, then regenerate each touched tile's heightmap and release latched
 * terrain parents for that tile and its neighbours.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Localisation;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Maps;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    public class MapEdit : IMapEdit
    {
        /// <summary>
        /// One localisation file shared by every instance; each lookup passes an English fallback
        /// alongside its key.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Maps_MapEdit");

        /// <summary>
        /// Loads the heightmap editor settings, whose R_BrushAdjust rect places the adjuster panel.
        /// The symbol drawer receives a converter from universe positions to main-frame positions
        /// plus the map transforms it uses to place preview lines.
        /// </summary>
        public MapEdit( SO_MapEditor SO )
        {
            this.SO      = SO;
            _s           = SeltaVel.FromTheDepths.Game.LazyLoader.MapEditor_Heightmap.Get();
            _symbol      = new SymbolDrawer( universePosition => PlanetList.MainFrame.UniversalPositionToFramePosition( universePosition ), MapToWorld.GameToGameOnMap, MapToWorld.ScaleGameToGameOnMap );
            Palette = new EditorPalette();
        }

        /// <summary>
        /// Selected is the active brush; null means no brush, which turns off the preview, the
        /// edits, the labels and the adjuster panel.
        /// </summary>
        public EditorPalette Palette { get; private set; }

        public void AddBrush( EditBrush brush )
        {
            Palette.Add( brush );
        }

        private SymbolDrawer _symbol = null;
        public SO_MapEditor  SO;
        public SO_MapEditorHeightmap _s = null;

        /// <summary>
        /// Draws the adjuster panel first, then the per-tile labels of the selected brush.
        /// </summary>
        public void Gui_Entry()
        {
            Gui_DisplayBrushAdjuster();
            Gui_DisplayBrushOnWorld();
        }

        public void NotInUse()
        {
            _symbol.NotInUse();
        }

        /// <summary>
        /// Draws one button per brush whose PaletteSet equals iSet; clicking a button toggles that
        /// brush in or out of Selected. A selection belonging to a different set is cleared first,
        /// so switching sets never leaves a brush from another set active.
        /// </summary>
        public void DisplayPalette( Rect R, int iSet )
        {
            if( Palette.Selected != null
             && Palette.Selected.PaletteSet != iSet )
                Palette.Selected = null;

            GUILayout.BeginArea( R, _locFile.Get( "Area_Palette", "Palette" ), SO.STYLE_Panel );

            foreach( EditBrush brush in Palette.Brushes )
            {
                if( brush.PaletteSet == iSet )
                {
                    // The cyan tint marks the selected brush and is reset to white after every
                    // brush, including those skipped by the set filter.
                    if( Palette.Selected == brush )
                        GUI.backgroundColor = Color.cyan;

                    // The button has no text; the brush name is its tooltip, and the GUI.tooltip
                    // check below uses that name to find the hovered button and show the brush's
                    // fuller ToolTip.
                    if( GUILayout.Button( new GUIContent( "", brush.Name ), brush.GuiStyle ) )
                    {
                        GUISoundManager.GetSingleton().PlayBeep();

                        if( Palette.Selected == brush )
                            Palette.Selected = null;
                        else
                            Palette.Selected = brush;
                    }

                    if( GUI.tooltip == brush.Name )
                        TipDisplayer.Instance.SetTip( brush.ToolTip );
                }

                GUI.backgroundColor = Color.white;
            }

            GUILayout.EndArea();
        }

        /// <summary>
        /// For each tile the brush reaches, passes the brush's guiTerrain callback a 60 by 30 rect
        /// at that tile's screen position, so the brush can label tiles with its own values.
        /// </summary>
        private void Gui_DisplayBrushOnWorld()
        {
            if( Palette.Selected == null )
                return;

            EditBrush brush = Palette.Selected;

            TerrainFn fn = delegate( BoardAndTerrainCoord v4, Vector3d mouseP, Vector3d terrainP, float intensity )
            {
                Vector2i pos = MapToWorld.UniversePositionToGui( terrainP, out _ );

                Rect R = new Rect( pos.x, pos.y, 60, 30 );

                if( brush.guiTerrain != null )
                    brush.guiTerrain( v4.TerrainInfo, R );
            };

            CallTerrainFn( brush, fn );
        }

        private void Gui_DisplayBrushAdjuster()
        {
            EditBrush brush = Palette.Selected;

            if( brush == null )
                return;

            // The GUIContent tooltip "Palette" is the marker tested after EndArea to show the
            // panel's help tip.
            GUILayout.BeginArea( S.Unscale( _s.R_BrushAdjust ), new GUIContent( _locFile.Get( "Area_Palette2", "Palette" ), "Palette" ), SO.STYLE_Panel );

            // GUISliders keeps static layout settings, so they are set again on every draw before
            // any slider is laid out.
            GUISliders.DecimalPlaces     = 2;
            GUISliders.UpperMargin       = 20;
            GUISliders.TotalWidthOfWindow = (int)S.Unscale( _s.R_BrushAdjust ).width;
            GUISliders.TextWidth = 160;

            // i counts only the variables that are shown, so each gets the next free row; for
            // example, with only MaxRadius and Intensity used they land on rows 0 and 1.
            int i = 0;

            if( brush.MaxRadius.Used )
                DispBrushVar( brush.MaxRadius, i++ );

            if( brush.InnerRadius.Used )
                DispBrushVar( brush.InnerRadius, i++ );

            if( brush.Intensity.Used )
                DispBrushVar( brush.Intensity, i++ );

            if( brush.LeftClickValue.Used )
                DispBrushVar( brush.LeftClickValue, i++ );

            if( brush.RightClickValue.Used )
                DispBrushVar( brush.RightClickValue, i++ );

            GUILayout.EndArea();

            if( GUI.tooltip == "Palette" )
                TipDisplayer.Instance.SetTip( new ToolTip( _locFile.Get( "Tip_CurrentlySelectedBrush", "The Palette adjusts the brush settings for your currently selected brush" ), 200 ) );
        }

        /// <summary>
        /// Without a bespoke GUI, the value is edited with a slider between v.Min and v.Max;
        /// otherwise the BespokeGuiFn draws and edits the variable itself.
        /// </summary>
        private void DispBrushVar( BrushVar v, int ii )
        {
            if( v.BespokeGuiFn == null )
                v.Value = GUISliders.DisplaySlider( ii++, v.Name, v.Value, v.Min, v.Max, NoLimitMode.Disabled, v.ToolTip );
            else
                v.BespokeGuiFn( v );
        }

        public void RegularUpdate_Entry()
        {
            if( Palette.Selected != null )
            {
                DrawBrush( Palette.Selected );

                // The brush is not applied while the mouse is over a GUI element or a popup is
                // open, so clicks on panels do not paint the map. The preview is still drawn in
                // that case.
                if( GuiDisplayBase.MouseOverGuiElement != MouseOverGuiElementStatus.MouseOverGUI
                 && !GuiPopUp.Instance.InUse )
                    UseBrush( Palette.Selected );
            }
        }

        /// <summary>
        /// GetMouseButton stays true for as long as a button is held, so the edit repeats on every
        /// call while the button is down. Both buttons held at once run both the left and right
        /// callbacks, except for edge tools.
        /// </summary>
        private void UseBrush( EditBrush brush )
        {
            bool left  = Input.GetMouseButton( 0 );
            bool right = Input.GetMouseButton( 1 );

            if( left || right )
            {
                if( brush.UsedOnTerrains )
                {
                    if( !brush.IsEdgeTool )
                    {
                        // For each weighted tile, runs the click callbacks on its terrain info and
                        // then rebuilds the heightmap for that tile.
                        TerrainFn fn = delegate( BoardAndTerrainCoord v4, Vector3d mouseP, Vector3d terrainP, float intensity )
                        {
                            WorldTerrainCoord v = v4.ToWorldTerrainCoord();

                            if( left && brush.leftclick_fnTerrainElement != null )
                                brush.leftclick_fnTerrainElement( v4.TerrainInfo, intensity );

                            if( right && brush.rightclick_fnTerrainElement != null )
                                brush.rightclick_fnTerrainElement( v4.TerrainInfo, intensity );

                            // World terrain coordinates are shifted by the world terrain offset of
                            // axis 0 (east-west) and axis 1 (north-south) before the generator is
                            // called.
                            MapEditorHeightmapControl._ourMapGenerator.GenerateHeightMapForTerrain( v.EastWest   + StaticWorld.GetWorldTerrainOffset( 0 ),
                                                                                                    v.NorthSouth + StaticWorld.GetWorldTerrainOffset( 1 ), true );

                            // Latched terrain parents of the tile and of each neighbour are
                            // disabled so that they wait for a new assignment.
                            if( v4.TerrainInfo.TerrainParentLatch.IsLatched )
                                v4.TerrainInfo.TerrainParentLatch.Them.DisableAndWaitForNewAssignment( true );

                            foreach( BoardAndTerrainCoord v5 in v4.GetNeighbours() )
                            {
                                if( v5.TerrainInfo.TerrainParentLatch.IsLatched )
                                    v5.TerrainInfo.TerrainParentLatch.Them.DisableAndWaitForNewAssignment( true );
                            }
                        };

                        // Called once before iterating, so that every tile regenerated in this
                        // pass is part of one partial change.
                        MapEditorHeightmapControl._ourMapGenerator.PrepForPartialChange();

                        CallTerrainFn( brush, fn );
                    }
                    else
                    {
                        MapEditorHeightmapControl._ourMapGenerator.PrepForPartialChange();

                        TerrainEdgeFn fn = delegate( BoardAndTerrainCoord v4, Vector3d mouseP, Vector3d terrainEdgeP, CompassPoint eC )
                        {
                            // For edge tools the left button takes precedence; the right callback
                            // runs only when left is not held.
                            if( left )
                                brush.leftclick_fnTerrainEdge( v4.TerrainInfo, eC );
                            else if( right )
                                brush.rightclick_fnTerrainEdge( v4.TerrainInfo, eC );

                            WorldTerrainCoord v = v4.ToWorldTerrainCoord();
                            MapEditorHeightmapControl._ourMapGenerator.GenerateHeightMapForTerrain( v.EastWest   + StaticWorld.GetWorldTerrainOffset( 0 ),
                                                                                                    v.NorthSouth + StaticWorld.GetWorldTerrainOffset( 1 ), true );

                            if( v4.TerrainInfo.TerrainParentLatch.IsLatched )
                                v4.TerrainInfo.TerrainParentLatch.Them.DisableAndWaitForNewAssignment( true );

                            foreach( BoardAndTerrainCoord v5 in v4.GetNeighbours() )
                            {
                                if( v5.TerrainInfo.TerrainParentLatch.IsLatched )
                                    v5.TerrainInfo.TerrainParentLatch.Them.DisableAndWaitForNewAssignment( true );
                            }
                        };

                        CallTerrainEdgeFn( brush, fn );
                    }
                }

                // Checked separately from UsedOnTerrains, so one brush can edit terrain and board
                // sections in the same click.
                if( brush.UsedOnMapBoardSections )
                {
                    BoardSectionFn fn = delegate( MapBoardSection MBS, float intensity )
                    {
                        if( left && brush.leftclick_fnBoardSection != null )
                            brush.leftclick_fnBoardSection( MBS, intensity );

                        if( right && brush.rightclick_fnBoardSection != null )
                            brush.rightclick_fnBoardSection( MBS, intensity );
                    };

                    CallBoardSectionFunction( brush, fn );
                }
            }
        }

        public delegate void BoardSectionFn( MapBoardSection MBS, float intensity );

        /// <summary>
        /// Converts the mouse's frame position to a universe position and then to the board
        /// coordinate under it. With MaxRadius used, it visits a square of board coordinates: for
        /// BoardEast 10 and radius 2, v runs from 8 to 11, and for radius 1.5 from 9 to 11.
        /// </summary>
        private void CallBoardSectionFunction( EditBrush brush, BoardSectionFn fn )
        {
            Vector3              mapPos = MapCameraControl.GetGameWorldMousePosition();
            Vector3d             pos    = PlanetList.MainFrame.FramePositionToUniversalPosition( mapPos );
            BoardCoord BC     = StaticCoordTransforms.UniversalPositionToMapBoardSectionCoord( pos );

            if( brush.MaxRadius.Used )
            {
                for( int v = BC.BoardEast - Mathf.FloorToInt( brush.MaxRadius.Value ); v < BC.BoardEast + Mathf.CeilToInt( brush.MaxRadius.Value ); v++ )
                {
                    for( int v2 = BC.BoardNorth - Mathf.FloorToInt( brush.MaxRadius.Value ); v2 < BC.BoardNorth + Mathf.CeilToInt( brush.MaxRadius.Value ); v2++ )
                    {
                        BoardCoord wtc = new BoardCoord {BoardEast = v, BoardNorth = v2};

                        if( wtc.IsValid )
                        {
                            Vector3d wp = StaticCoordTransforms.BoardSectionToUniversalPosition( wtc );
                            Vector3d d  = wp - pos;
                            float    distance      = (float)d.magnitude;
                            // Strength comes from the brush's falloff at the distance between the
                            // board section's universe position and the mouse, and is scaled by
                            // Intensity when that variable is used.
                            float    brushDelta    = brush.GetBrushStrengthForRangeInMetres( distance );

                            if( brush.Intensity.Used )
                                brushDelta *= brush.Intensity.Value;

                            // Only strictly positive strengths reach fn here, whereas the terrain
                            // iterator also accepts negative ones.
                            if( brushDelta > 0 )
                                fn( wtc.BoardSection, brushDelta );
                        }
                    }
                }
            }
            else
            {
                // Without a radius, only the board section under the mouse is visited, and it gets
                // Intensity.Value directly, even when Intensity is not marked as used.
                if( BC.IsValid )
                    fn( BC.BoardSection, brush.Intensity.Value );
            }
        }

        /// <summary>
        /// Clears the lines from the previous call, adds the preview shapes by running the same
        /// iterators used for editing, and then renders once.
        /// </summary>
        private void DrawBrush( EditBrush brush )
        {
            _symbol.ClearLines();

            if( brush.MaxRadius.Used )
            {
                // Radii are MaxRadius or InnerRadius multiplied by TerrainSize, so a MaxRadius of
                // 3 draws a circle three tiles wide in radius. The inner circle is drawn with a
                // thinner line.
                _symbol.AddCircle( MapCameraControl.GetGameWorldMousePosition(), Quaternion.identity, WorldSpecification.i.BoardLayout.TerrainSize * brush.MaxRadius.Value, 50, Color.cyan, 2 );

                if( brush.InnerRadius.Used )
                    _symbol.AddCircle( MapCameraControl.GetGameWorldMousePosition(), Quaternion.identity, WorldSpecification.i.BoardLayout.TerrainSize * brush.InnerRadius.Value, 50, Color.cyan, 1 );
            }

            if( brush.UsedOnTerrains )
            {
                if( !brush.IsEdgeTool )
                {
                    TerrainFn fn = delegate( BoardAndTerrainCoord v4, Vector3d mouseP, Vector3d terrainP, float intensity )
                    {
                        // The stand rises 500 units per unit of strength above the tile's terrain
                        // parent position; a strength of 0.4 gives 200, and a negative strength
                        // points downward.
                        _symbol.AddVerticalStand( terrainP + new Vector3( 0, intensity * 500, 0 ), Color.blue );
                    };

                    CallTerrainFn( brush, fn );
                }
                else
                {
                    TerrainEdgeFn fn = delegate( BoardAndTerrainCoord v4, Vector3d mouseP, Vector3d terrainEdgeP, CompassPoint eC )
                    {
                        // Replaces the edge point's height with the terrain altitude there, so the
                        // marker sits on the ground.
                        terrainEdgeP.y = StaticTerrainAltitude.AltitudeForUniversalPosition( terrainEdgeP );

                        _symbol.AddCircle( terrainEdgeP, Quaternion.identity, 50, 20, Color.blue, 2 );

                        Vector3 R = Vector3.zero;

                        // North and south edges run along x, so their arrows point along x; east
                        // and west edges run along z. Each arrow spans half a tile, and the pair
                        // covers the whole edge.
                        if( eC     == CompassPoint.North
                         || eC == CompassPoint.South )
                        {
                            R = new Vector3( WorldSpecification.i.BoardLayout.TerrainSize / 2, 0, 0 );
                        }
                        else
                        {
                            R = new Vector3( 0, 0, WorldSpecification.i.BoardLayout.TerrainSize / 2 );
                        }

                        _symbol.AddArrow( terrainEdgeP, terrainEdgeP + R, Color.blue, 2 );
                        _symbol.AddArrow( terrainEdgeP, terrainEdgeP - R, Color.blue, 2 );
                    };

                    CallTerrainEdgeFn( brush, fn );
                }
            }

            if( brush.UsedOnMapBoardSections )
            {
                // Marks each reached board section with a white circle of radius 100 at ground
                // height.
                BoardSectionFn fn = delegate( MapBoardSection MBS, float i )
                {
                    Vector3d wp = StaticCoordTransforms.BoardSectionToUniversalPosition( MBS );
                    wp.y = StaticTerrainAltitude.AltitudeForUniversalPosition( wp );

                    _symbol.AddCircle( wp, Quaternion.identity, 100, 20, Color.white, 2 );
                };

                CallBoardSectionFunction( brush, fn );
            }

            _symbol.Render();
        }

        public delegate void TerrainFn( BoardAndTerrainCoord v4, Vector3d mouseInUniverse, Vector3d terrainInUniverse, float intensity );

        /// <summary>
        /// Visits the same square window of tiles around the tile under the mouse as the
        /// board-section iterator, but uses the universe mouse position directly. Tiles off the
        /// board (bat invalid) are skipped. The weight comes from the distance between the mouse
        /// and each tile's terrain parent position.
        /// </summary>
        public void CallTerrainFn( EditBrush brush, TerrainFn fn )
        {
            Vector3d             pos    = MapCameraControl.GetUniverseMousePosition();
            WorldTerrainCoord wtc  = StaticCoordTransforms.UniversalPositionToTerrainCoord( pos );

            for( int eastWest = wtc.EastWest - Mathf.FloorToInt( brush.MaxRadius.Value ); eastWest < wtc.EastWest + Mathf.CeilToInt( brush.MaxRadius.Value ); eastWest++ )
            {
                for( int northSouth = wtc.NorthSouth - Mathf.FloorToInt( brush.MaxRadius.Value ); northSouth < wtc.NorthSouth + Mathf.CeilToInt( brush.MaxRadius.Value ); northSouth++ )
                {
                    WorldTerrainCoord tileCoord = new WorldTerrainCoord( eastWest, northSouth );
                    BoardAndTerrainCoord bat    = tileCoord.ToBoardAndTerrain();

                    if( bat.IsValid )
                    {
                        Vector3d terrainPos = StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent( tileCoord );
                        Vector3d delta      = terrainPos - pos;
                        float distance      = (float)delta.magnitude;
                        float brushDelta    = brush.GetBrushStrengthForRangeInMetres( distance );

                        if( brush.Intensity.Used )
                            brushDelta *= brush.Intensity.Value;

                        // Any non-zero strength is passed on, so brushes with negative falloff
                        // still reach fn.
                        if( brushDelta != 0 )
                            fn( bat, pos, terrainPos, brushDelta );
                    }
                }
            }
        }

        public delegate void TerrainEdgeFn( BoardAndTerrainCoord v4, Vector3d mouseInUniverse, Vector3d terrainEdgeP, CompassPoint eC );

        /// <summary>
        /// Finds the tile under the mouse and which of its four edge midpoints is nearest. It calls
        /// fn for that tile and edge, then for the neighbour across it with the opposite compass
        /// point, so both tiles sharing the edge are updated.
        /// </summary>
        private void CallTerrainEdgeFn( EditBrush brush, TerrainEdgeFn fn )
        {
            Vector3              mapPos = MapCameraControl.GetGameWorldMousePosition();
            Vector3d             pos    = PlanetList.MainFrame.FramePositionToUniversalPosition( mapPos );
            WorldTerrainCoord wtc  = StaticCoordTransforms.UniversalPositionToTerrainCoord( pos );

            BoardAndTerrainCoord bat    = wtc.ToBoardAndTerrain();

            if( bat.IsValid )
            {
                Vector3d terrainPos = StaticCoordTransforms.WorldTerrainCoordToUniversalPositionOfTerrainParent( wtc );

                float half = WorldSpecification.i.BoardLayout.TerrainSize / 2;

                // Index i pairs each midpoint with eC[i]: east is +x and north is +z. Every
                // midpoint shares terrainPos.y, so the mouse's height adds the same amount to all
                // four distances and does not change which edge wins.
                Vector3d[] posInWorld = new Vector3d[]
                                        {
                                            terrainPos + new Vector3( -half, 0, 0 ),
                                            terrainPos + new Vector3( half, 0, 0 ),
                                            terrainPos + new Vector3( 0, 0, -half ),
                                            terrainPos + new Vector3( 0, 0, half )
                                        };

                CompassPoint[] eC = new CompassPoint[]
                                                  {
                                                      CompassPoint.West,
                                                      CompassPoint.East,
                                                      CompassPoint.South,
                                                      CompassPoint.North
                                                  };

                // cC stays Origin, and fn is not called, only if no midpoint is nearer than the
                // 100000000 start value. For example, with the mouse at (0.8, 0.1) half-tiles from
                // the centre, East is about 0.22 half-tiles away and North about 1.2, so East is
                // chosen.
                double closest   = 100000000;
                CompassPoint cC = CompassPoint.Origin;
                Vector3d     edge   = Vector3d.Zero;

                for( int i = 0; i < 4; i++ )
                {
                    double distance = Vector3d.Distance( posInWorld[i], pos );

                    if( distance < closest )
                    {
                        closest = distance;
                        cC      = eC[i];
                        edge    = posInWorld[i];
                    }
                }

                if( cC != CompassPoint.Origin )
                {
                    // Both calls receive the same edge point, the midpoint on the tile under the
                    // mouse.
                    fn( wtc.ToBoardAndTerrain(), pos, edge, cC );

                    if( cC == CompassPoint.East )
                    {
                        // GetCopy(1, 0) is the tile one step east; it is given the West compass
                        // point because the shared edge lies on its west side.
                        WorldTerrainCoord neighbourCoord =  wtc.GetCopy( 1, 0 );
                        BoardAndTerrainCoord  neighbourTile  =  neighbourCoord.ToBoardAndTerrain();

                        if( neighbourTile.IsValid )
                            fn( neighbourTile, pos, edge, CompassPoint.West );
                    }
                    else if( cC == CompassPoint.West )
                    {
                        WorldTerrainCoord neighbourCoord =  wtc.GetCopy( -1, 0 );
                        BoardAndTerrainCoord  neighbourTile  =  neighbourCoord.ToBoardAndTerrain();

                        if( neighbourTile.IsValid )
                            fn( neighbourTile, pos, edge, CompassPoint.East );
                    }
                    else if( cC == CompassPoint.North )
                    {
                        WorldTerrainCoord neighbourCoord =  wtc.GetCopy( 0, 1 );
                        BoardAndTerrainCoord  neighbourTile = neighbourCoord.ToBoardAndTerrain();

                        if( neighbourTile.IsValid )
                            fn( neighbourTile, pos, edge, CompassPoint.South );
                    }
                    else if( cC == CompassPoint.South )
                    {
                        WorldTerrainCoord neighbourCoord =  wtc.GetCopy( 0, -1 );
                        BoardAndTerrainCoord  neighbourTile = neighbourCoord.ToBoardAndTerrain();

                        if( neighbourTile.IsValid )
                            fn( neighbourTile, pos, edge, CompassPoint.North );
                    }
                }
            }
        }
    }
}
