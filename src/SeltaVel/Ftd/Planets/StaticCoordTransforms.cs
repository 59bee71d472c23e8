using SeltaVel.Core.Types;
using SeltaVel.Core.Id;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

namespace SeltaVel.Ftd.Planets
{
	/// <summary>
	/// Functions to perform transformations between different co-ordinate systems
	/// </summary>
	public class StaticCoordTransforms
	{
		/// <summary>
		/// Transforms universe positions into TerrainCoords, which divides the universe up into discreet terrain
		/// sections that *should* be actual real terrain entities, but they do not have to be. The non-terrain
		/// sections represent the sea.
		/// </summary>
		public static WorldTerrainCoord UniversalPositionToTerrainCoord ( Vector3d universalPosition )
		{
			// RoundToInt snaps to the nearest cell centre, so a cell spans half a TerrainSize
			// either side of its index times TerrainSize. With TerrainSize 1000, x = 1499 gives 1
			// and x = 1501 gives 2. The float cast loses precision far from the origin.
			int x = Mathf.RoundToInt ( ( float ) universalPosition.x / WorldSpecification.i.BoardLayout.TerrainSize );
			// The universe z axis is the north-south axis of the terrain grid; y (height) plays no
			// part.
			int y = Mathf.RoundToInt ( ( float ) universalPosition.z / WorldSpecification.i.BoardLayout.TerrainSize );

			return new WorldTerrainCoord ( x, y );
			
		}

		/// <summary>
		/// As <see cref="UniversalPositionToMapBoardSectionCoord(Vector3d)"/> but retains the fractional part
		/// so that it hits the middle of a map board section 
		/// </summary>
		public static Vector2 UniversalPositionToMapBoardSectionCoordUnrounded ( Vector3d universalPosition )
		{
			WorldTerrainCoord wtc = UniversalPositionToTerrainCoord ( universalPosition );

			// The board offset is scaled to terrain units so that index 0 is the west edge of the
			// board rather than the centre.
			int BoardEast = StaticWorld.GetBoardSectionOffset ( 0 ) * WorldSpecification.i.BoardLayout.TerrainsPerBoard + wtc.EastWest;
			int BoardNorth = StaticWorld.GetBoardSectionOffset ( 1 ) * WorldSpecification.i.BoardLayout.TerrainsPerBoard + wtc.NorthSouth;

			// Dividing by TerrainsPerBoard keeps the fraction. With 4 terrains per board and
			// BoardEast = 6, x is 1.5, between sections 1 and 2.
			float x = BoardEast * 1f / ( WorldSpecification.i.BoardLayout.TerrainsPerBoard * 1f );
			float y = BoardNorth * 1f / ( WorldSpecification.i.BoardLayout.TerrainsPerBoard * 1f );

			return new Vector2 ( x, y );
		}

		public static BoardCoord UniversalPositionToMapBoardSectionCoord ( Vector3d gameWorldPosition )
		{
			WorldTerrainCoord wtc = UniversalPositionToTerrainCoord ( gameWorldPosition );

			BoardAndTerrainCoord bmt = wtc.ToBoardAndTerrain (  );

			return new BoardCoord ( ) { BoardEast = bmt.BoardEast, BoardNorth = bmt.BoardNorth };
		}

		public static Vector3d BoardSectionToUniversalPosition ( BoardCoord xy )
		{
			return BoardSectionToUniversalPosition ( xy.BoardEast, xy.BoardNorth );
		}

		public static Vector3d BoardSectionToUniversalPosition ( MapBoardSection MBS )
		{
			return BoardSectionToUniversalPosition ( MBS.BoardSectionCoords.BoardEast, MBS.BoardSectionCoords.BoardNorth );
		}

		public static Vector3d BoardSectionToUniversalPosition ( int x, int y )
		{
			return BoardSectionToUniversalPosition ( ( float ) x, ( float ) y );
		}

		public static Vector3d BoardSectionToUniversalPosition ( float x, float y )
		{
			// Section coords count from the west and south edge, but universe positions count from
			// the centre section. Removing the offset puts that centre section at the origin.
			x -= StaticWorld.GetBoardSectionOffset ( 0 );
			y -= StaticWorld.GetBoardSectionOffset ( 1 );

			float SizeInMetres = WorldSpecification.i.BoardLayout.BoardSectionSize;
			
			Vector3d Offset = new Vector3d ( SizeInMetres * x, 0, SizeInMetres * y );

			return Offset;
		}

		public static BoardCoord UniversePositionToBoardCoord ( Vector3d universePosition )
		{
			// The section size is scaled to 1 so that the offset and the +0.5 rounding below act
			// in section units.
			universePosition /= ( double ) WorldSpecification.i.BoardLayout.BoardSectionSize;
			
			// Adding 0.5 before truncating rounds to the nearest section. This assumes the shifted
			// value is not negative, because an int cast truncates toward zero.
			universePosition.x += StaticWorld.GetBoardSectionOffset ( 0 ) + 0.5f;
			universePosition.z += StaticWorld.GetBoardSectionOffset ( 1 ) + 0.5f;

			return new BoardCoord(){BoardEast = ( int ) universePosition.x, BoardNorth = ( int ) universePosition.z};
		}

		/// <summary>
		/// We want to know, given position within a boardsection and that boardsection's co-ordinates, where in the universe that position is.
		/// </summary>
		public static Vector3d BoardSectionPositionToUniversalPosition ( Vector3 boardSectionPosition, BoardCoord v )
		{
			return BoardSectionPositionToUniversalPosition(boardSectionPosition, v.BoardEast, v.BoardNorth);
		}

		/// <summary>
		/// We want to know, given position within a boardsection and that boardsection's co-ordinates's, where in the universe that position is.
		/// </summary>
		public static Vector3d BoardSectionPositionToUniversalPosition ( Vector3 boardSectionPosition, int X, int Y )
		{
			return StaticCoordTransforms.BoardSectionToUniversalPosition ( X, Y ) + boardSectionPosition;
		}

		/// <summary>
		/// A zero CBS is the one case that is never adjusted, so a ship saved in section (0,0) with
		/// a relative position is left as it is.
		/// </summary>
		public static Vector3d AdjustUniversalPositionIfNotInBoardSection ( Vector2i CBS, Vector3d GP )
		{
			if ( CBS != Vector2i.zero )
			{
				// An adjustment happens only when GP does not already fall inside CBS. This stops
				// a position that is already universal from being offset twice.
				if ( UniversalPositionToMapBoardSectionCoord ( GP ) != new BoardCoord ( ) { BoardEast = CBS.x, BoardNorth = CBS.y } )
				{
					AdvLogger.LogWarning(
						"POSITION ADJUSTED FOR OLD SAVE FORMAT (" + CBS.x + "  " + CBS.y + "   " + GP + ")",
						LogOptions.ToFile );

					// positions used to be relative to the board section, so this adjustment brings older ships under
					// the more modern way of doing things
					GP = BoardSectionToUniversalPosition ( CBS.x, CBS.y ) + GP;
				}
			}
			return GP;
		}

		public static Vector3d WorldTerrainCoordToUniversalPositionOfTerrainParent ( WorldTerrainCoord v )
		{
			return new Vector3d
				( v.EastWest * WorldSpecification.i.BoardLayout.TerrainSize,
					0,
					v.NorthSouth * WorldSpecification.i.BoardLayout.TerrainSize );
		}

		/// <summary>
		/// This is where the actual terrain coordinate lies. For a parent, <see cref="WorldTerrainCoordToUniversalPositionOfTerrainParent"/>
		/// </summary>
		public static Vector3d WorldTerrainCoordToUniversalPositionOfTerrainGameObject ( WorldTerrainCoord v )
		{
			// The terrain object is anchored at its corner, half a terrain west and south of the
			// cell centre, and sits at sea bed height.
			return new Vector3d
				( v.EastWest*WorldSpecification.i.BoardLayout.TerrainSize - WorldSpecification.i.BoardLayout.TerrainSize/2f,
					WorldSpecification.i.BoardLayout.SeaBed,
					v.NorthSouth*WorldSpecification.i.BoardLayout.TerrainSize - WorldSpecification.i.BoardLayout.TerrainSize/2f );
		}
	}
}
