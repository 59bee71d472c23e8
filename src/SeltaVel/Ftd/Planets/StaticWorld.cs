using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Terrain;
using UnityEngine;
using Random = System.Random;


namespace SeltaVel.Ftd.Planets
{
    public static class StaticWorld
    {
        public static TerrainParent GetTerrainParent(BoardAndTerrainCoord v)
        {
            if (v.IsValid)
            {
                MapTerrainInfo terrainInfo = v.TerrainInfo;

                // A valid coord can still have no terrain info, which means sea. That case returns
                // null just as an invalid coord does.
                return terrainInfo == null ? null : terrainInfo.TerrainParentLatch.Them;
            }

            return null;
        }

        public static TerrainParent GetTerrainParent(Vector3 gamePosition)
        {
            Vector3d position = PlanetList.MainFrame.FramePositionToUniversalPosition(gamePosition);

            return GetTerrainParent(StaticCoordTransforms.UniversalPositionToTerrainCoord(position).ToBoardAndTerrain());
        }

        /// <summary>
        /// This maps a base height in [-1,1] onto [0,1]. For example, -1 gives 0, 0 gives 0.5 and 1
        /// gives 1. Values outside that range are clamped.
        /// </summary>
        public static float BaseHeightToRelativeTerrainHeight(float baseHeight)
        {
            return Mathf.Clamp01(baseHeight / 2 + 0.5f);
        }
        

        public static float MetresPerElement()
        {
            // This is the width in metres covered by one heightmap sample.
            return WorldSpecification.i.BoardLayout.TerrainSize/WorldSpecification.i.BoardLayout.HeightMapResolution;
        }
        

        public static MapBoardSection GetBoardSection(int x, int y)
        {
            // Out-of-range indices return null instead of throwing, and callers rely on that when
            // they probe neighbours at the map edge.
            if (x < 0 || y < 0 || x >= WorldSpecification.i.BoardLayout.EastWestBoardSectionCount || y >= WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount)
                return null;

            return WorldSpecification.i.BoardLayout.BoardSections[x, y];
        }

        public static MapBoardSection GetBoardSection(BoardCoord v2)
        {
            return GetBoardSection(v2.BoardEast, v2.BoardNorth);
        }

        public static MapBoardSection GetBoardSection(BoardAndTerrainCoord v2)
        {
            return GetBoardSection(v2.BoardEast, v2.BoardNorth);
        }


		public static int GetTerrainOffset()
		{
			// Integer division gives the centre index: 3 terrains per board gives 1, and 4 gives
			// 1.
			return ( WorldSpecification.i.BoardLayout.TerrainsPerBoard - 1 ) / 2;
		}

		/// <summary>
		/// The maths all centres (0 and 1) at zero for odd and 0.5 for even numbers. By shifting it by half 
		/// if it is odd, we get that 0.5 central for odds and not even numbers. Because of the 
		/// half grid as centre, these results have to be integers.
		/// </summary>
		/// <param name="dim"> 0 = EatWest board sections, 1 = NorthSouth  </param>
		public static int GetBoardSectionOffset(int dim)
		{
			if (dim == 0)
			{
				// An odd count has a true centre section, and 5 gives 2. An even count rounds
				// down, so 4 gives 1 and the origin lies off the geometric centre.
				return (WorldSpecification.i.BoardLayout.EastWestBoardSectionCount-1)/2;
			}
			else
			{
				return (WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount - 1) / 2;
			}
		}

		/// <summary>
		/// The maths all centres (0 and 1) at zero for odd and 0.5 for even numbers. By shifting it by half 
		/// if it is odd, we get that 0.5 central for odds and not even numbers. Because of the 
		/// half grid as centre, these results have to be integers.
		/// </summary>
		/// <param name="dim"> 0 = EatWest terrain sectors, 1 = NorthSouth </param>
		public static int GetWorldTerrainOffset(int dim)
		{
			if (dim == 0)
			{
				return (WorldSpecification.i.BoardLayout.EastWestTerrainCount - 1) / 2;
			}
			else
			{
				return (WorldSpecification.i.BoardLayout.NorthSouthTerrainCount - 1) / 2;
			}
		}

        public static void UpdateWorldWithStoryMaps()
        {
        }


        /// <summary>
        /// Returns true if a straight line can be drawn accross this corner without splitting distinct
        /// terrain biomes.
        /// </summary>
        /// <param name="v"> corner coord which is inside the heightmap. Therefore if we are on the corner of
        /// biome plates, we become on the inclusive edge.</param>
        /// <param name="edgeDef"> Offset usually between -1 and 1 but not necessarily e.g. (-1,0) = checking west</param>
        public static bool CanIFlattenEdge(BoardAndTerrainCoord v, Vector2i edgeDef)
        {
            // Invalid coords lie outside the map, so their edges may always be flattened.
            if ( !v.IsValid )
                return true;

            // water can always flatten the edge of itself, no matter what.
            enumBiome biome = v.TerrainInfo.Biome;

            if ( biome == enumBiome.water )
                return true;


            // These are the wrong way around, but isos (acidentally) create a z should x shape
            // so we have to compensate
            if (v.TerrainArrayEast == 2 && v.TerrainArrayNorth == 1)
            {
                if (edgeDef == new Vector2i(0, 1))
                {
                    return true;
                }
            }
            else
            {
                if (v.TerrainArrayEast == 2 && v.TerrainArrayNorth == 2)
                {
                    if (edgeDef == new Vector2i(0, 1))
                    {
                        return true;
                    }
                    if (edgeDef == new Vector2i(0, -1))
                    {
                        return true;
                    }
                    if (edgeDef == new Vector2i(1, 0))
                    {
                        return true;
                    }
                }
                else
                {
                    if (v.TerrainArrayEast == 2 && v.TerrainArrayNorth == 3)
                    {
                        if (edgeDef == new Vector2i(0, -1))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (v.TerrainArrayEast == 3 && v.TerrainArrayNorth == 2)
                        {
                            if (edgeDef == new Vector2i(-1, 0))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            

            // The neighbour is reached on a copy so that the caller's coord is not changed.
            BoardAndTerrainCoord v2 = v.GetCopy();
            v2.TerrainArrayEast += edgeDef.x;
            v2.TerrainArrayNorth += edgeDef.y;

            // A flatten is allowed only when the neighbour has a different biome. A neighbour
            // outside the map also allows it.
            if ( v2.CheckCoordinates (  ) )
            {
                // identify to the other terrain, same biome as me? If so don't flatten
                return ! ( v2.TerrainInfo.Biome == biome );
            }

            return true;
        }

		/// <summary>
		/// The result runs from strongest to weakest: Own, Allied, NextToOwn, NextToAllied, Enemy.
		/// The coords must be on the map, because a null section is not checked here.
		/// </summary>
		public static BoardSectionPermission GetBoardSectionPermission ( BoardCoord coords, ObjectId team, Func<ObjectId,ObjectId,bool> _isAtWar = null )
		{
			if ( null == _isAtWar )
				_isAtWar = GAME_STATE.AttackLogic;

			BoardSectionPermission permission = BoardSectionPermission.Enemy;

            MapBoardSection bs = StaticWorld.GetBoardSection( coords );
            
		    if ( team == bs.FactionOwnedBy )
				return BoardSectionPermission.Own;

            if (!_isAtWar(team, bs.FactionOwnedBy))
                return BoardSectionPermission.Allied;	

		    // Each of the four side neighbours is checked. NextToOwn beats NextToAllied whatever
		    // the order, because NextToAllied is set only while the result is still Enemy.
		    for ( int pass = 0; pass < 4; ++pass )
			{
                bs = StaticWorld.GetBoardSection(coords.BoardEast + Maths.Offsets2D[0][pass], coords.BoardNorth + Maths.Offsets2D[1][pass]);
			    if ( bs != null )
			    {
			        if ( team == bs.FactionOwnedBy )
			        {
			            permission = BoardSectionPermission.NextToOwn;
			        }
			        else
			        {
			            if ( permission == BoardSectionPermission.Enemy && !_isAtWar(team, bs.FactionOwnedBy))
			                        permission = BoardSectionPermission.NextToAllied;
			        }
			            
			    }
			}

			return permission;
		}

		/// <summary>
		/// If the boardsection one of north, south, east or west, is controlled by the faction given,
		/// then that boardsection is returned. Otherwise null
		/// </summary>
		public static MapBoardSection GetEnemyBoardSectionNextToThisOne(BoardCoord coords, int team)
		{
		    MapBoardSection section = StaticWorld.GetBoardSection(coords.BoardEast - 1, coords.BoardNorth);

		    if (section != null && section.FactionOwnedBy.Id == team)
		        return section;

            section = StaticWorld.GetBoardSection(coords.BoardEast + 1, coords.BoardNorth);

            if (section != null && section.FactionOwnedBy.Id == team)
                return section;

            section = StaticWorld.GetBoardSection(coords.BoardEast, coords.BoardNorth - 1);

            if (section != null && section.FactionOwnedBy.Id == team)
                return section;

            section = StaticWorld.GetBoardSection(coords.BoardEast, coords.BoardNorth + 1);

            if (section != null && section.FactionOwnedBy.Id == team)
                return section;

            return null;
		}

		
	}
}
