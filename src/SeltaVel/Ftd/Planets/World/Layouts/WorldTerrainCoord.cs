/*
 * Turns a world terrain position, given as east and north counts, into a board index plus a
 * terrain index within that board, either after shifting by the static world's offsets or measured
 * from zero. Both conversions split a total terrain count the same way, using floor division by
 * TerrainsPerBoard for the board and the remainder for the terrain.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Layouts
{
	public struct WorldTerrainCoord
	{
		public int NorthSouth { get; private set; }

		public int EastWest { get; private set; }

		public bool Error { get; set; }

		public WorldTerrainCoord(int east, int north)
		{
			EastWest = east;
			NorthSouth = north;
			Error = false;
		}

		public BoardAndTerrainCoord ToBoardAndTerrain()
		{
			int terrainEast = EastWest + StaticWorld.GetTerrainOffset();
			int terrainNorth = NorthSouth + StaticWorld.GetTerrainOffset();
			// The board offset is scaled into terrain units so that the total counts terrains from
			// the layout's origin.
			int totalEast = StaticWorld.GetBoardSectionOffset(0) * WorldSpecification.i.BoardLayout.TerrainsPerBoard + terrainEast;
			int totalNorth = StaticWorld.GetBoardSectionOffset(1) * WorldSpecification.i.BoardLayout.TerrainsPerBoard + terrainNorth;
			// For example, totalEast 10 with TerrainsPerBoard 4 gives board 2 and terrain 10 % 4 =
			// 2.
			int boardEast = Mathf.FloorToInt((float)totalEast * 1f / ((float)WorldSpecification.i.BoardLayout.TerrainsPerBoard * 1f));
			int boardNorth = Mathf.FloorToInt((float)totalNorth * 1f / ((float)WorldSpecification.i.BoardLayout.TerrainsPerBoard * 1f));
			terrainEast = totalEast % WorldSpecification.i.BoardLayout.TerrainsPerBoard;
			terrainNorth = totalNorth % WorldSpecification.i.BoardLayout.TerrainsPerBoard;
			return WorldSpecification.i.BoardLayout.Pick(boardEast, boardNorth, terrainEast, terrainNorth);
		}

		public BoardAndTerrainCoord ToBoardAndTerrain_FromAZeroReference()
		{
			int boardEast = Mathf.FloorToInt((float)EastWest * 1f / ((float)WorldSpecification.i.BoardLayout.TerrainsPerBoard * 1f));
			int boardNorth = Mathf.FloorToInt((float)NorthSouth * 1f / ((float)WorldSpecification.i.BoardLayout.TerrainsPerBoard * 1f));
			int terrainArrayEast = EastWest % WorldSpecification.i.BoardLayout.TerrainsPerBoard;
			int terrainArrayNorth = NorthSouth % WorldSpecification.i.BoardLayout.TerrainsPerBoard;
			return new BoardAndTerrainCoord
			{
				BoardEast = boardEast,
				BoardNorth = boardNorth,
				TerrainArrayEast = terrainArrayEast,
				TerrainArrayNorth = terrainArrayNorth
			};
		}

		public bool CompareTo(WorldTerrainCoord v2)
		{
			// The Error flag is part of equality, so two positions at the same place differ if
			// only one is flagged.
			return v2.EastWest == EastWest && v2.NorthSouth == NorthSouth && v2.Error == Error;
		}

		public WorldTerrainCoord GetCopy(int eastChange = 0, int northChange = 0)
		{
			// Error is set after construction because the constructor always resets it to false.
			return new WorldTerrainCoord(EastWest + eastChange, NorthSouth + northChange)
			{
				Error = Error
			};
		}
	}
}
