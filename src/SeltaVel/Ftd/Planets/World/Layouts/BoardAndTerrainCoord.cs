/*
 * Addresses one terrain cell as a board position plus an index into that board's terrain array,
 * and resolves it through StaticWorld to board and terrain data. GetNeighbours copies the
 * coordinate and moves one index. CheckCoordinates then carries that move across a board edge, and
 * IsValid decides whether the copy is kept. ToWorldTerrainCoord flattens the two-level address
 * into one world terrain index.
 */
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Layouts
{
	public class BoardAndTerrainCoord
	{
		public int BoardEast
		{
			get; set;
		}

		public int BoardNorth
		{
			get; set;
		}

		public int TerrainArrayEast
		{
			get; set;
		}

		public int TerrainArrayNorth
		{
			get; set;
		}

		public bool Error
		{
			get; set;
		}

		[JsonIgnore]
		public MapBoardSection BoardSection
		{
			get
			{
				return StaticWorld.GetBoardSection(BoardEast, BoardNorth);
			}
		}

		[JsonIgnore]
		public MapTerrainInfo TerrainInfo
		{
			get
			{
				var boardsection = BoardSection;

				// Yields null when no board section exists at BoardEast, BoardNorth.
				return boardsection?.GetTerrain(TerrainArrayEast, TerrainArrayNorth);
			}
		}

		[JsonIgnore]
		public bool IsValid
		{
			get
			{
				var boardsection = BoardSection;

				if (boardsection == null)
				{
					return false;
				}

				// Dimension 0 of Terrains is east and dimension 1 is north; only the upper bounds
				// are compared here.
				return (TerrainArrayEast < boardsection.Terrains.GetLength(0) && TerrainArrayNorth < boardsection.Terrains.GetLength(1));

			}
		}

		/// <summary>
		/// Carries an index that stepped past an edge onto the adjacent board. Example with
		/// TerrainsPerBoard 8: TerrainArrayEast -1 becomes 7 with BoardEast one lower, and 8
		/// becomes 0 with BoardEast one higher. Any negative index becomes the last one and any
		/// too-large index becomes 0, with a single board step either way. Returns whether the
		/// resulting board exists.
		/// </summary>
		public bool CheckCoordinates()
		{
			var _tpb = WorldSpecification.i.BoardLayout.TerrainsPerBoard;

			if (TerrainArrayEast < 0)
			{
				BoardEast--;
				TerrainArrayEast = _tpb - 1;
			}

			if (TerrainArrayNorth < 0)
			{
				BoardNorth--;
				TerrainArrayNorth = _tpb - 1;
			}

			if (TerrainArrayEast > (_tpb - 1))
			{
				BoardEast++;
				TerrainArrayEast = 0;
			}

			if (TerrainArrayNorth > (_tpb - 1))
			{
				BoardNorth++;
				TerrainArrayNorth = 0;
			}

			return BoardSection != null;
		}

		/// <summary>
		/// An equality test, not an ordering: true only when all four indices and Error match.
		/// </summary>
		public bool CompareTo(BoardAndTerrainCoord v_)
		{
			return BoardEast == v_.BoardEast && BoardNorth == v_.BoardNorth && TerrainArrayEast == v_.TerrainArrayEast && TerrainArrayNorth == v_.TerrainArrayNorth && Error == v_.Error;
		}

		public	BoardAndTerrainCoord GetCopy()
		{
			return new BoardAndTerrainCoord
			{
				BoardEast = BoardEast,
				BoardNorth = BoardNorth,

				TerrainArrayEast = TerrainArrayEast,
				TerrainArrayNorth = TerrainArrayNorth,

				Error = Error
			};
		}

		public void GetCopy(BoardAndTerrainCoord copyInto)
		{
			copyInto.BoardEast = BoardEast;
			copyInto.BoardNorth = BoardNorth;

			copyInto.TerrainArrayEast = TerrainArrayEast;
			copyInto.TerrainArrayNorth = TerrainArrayNorth;

			copyInto.Error = Error;
		}

		public WorldTerrainCoord ToWorldTerrainCoord()
		{
			var _tpb = WorldSpecification.i.BoardLayout.TerrainsPerBoard;

			Vector2i Offset = new Vector2i(StaticWorld.GetBoardSectionOffset(0), StaticWorld.GetBoardSectionOffset(1));

			// Example with TerrainsPerBoard 8, BoardEast 3, TerrainArrayEast 2, board offset 1 and
			// terrain offset 4: 2 + 24 = 26, minus 8 gives 18, minus 4 gives 14.
			int _temp3EastRef = TerrainArrayEast + (int)(BoardEast * _tpb);
			int _temp3NorthRef = TerrainArrayNorth + (int)(BoardNorth * _tpb);

			int _temp4EastRef = _temp3EastRef - (int)(Offset.x * _tpb);
			int _temp4NorthRef = _temp3NorthRef - (int)(Offset.y * _tpb);

			return new WorldTerrainCoord(_temp4EastRef - StaticWorld.GetTerrainOffset(), _temp4NorthRef - StaticWorld.GetTerrainOffset());
		}

		public IEnumerable<BoardAndTerrainCoord> GetNeighbours()
		{
			//west
			{
				// Works on a copy so this coordinate is left unchanged; the result of
				// CheckCoordinates is not used because IsValid repeats the board lookup along with
				// the bounds check.
				var neighbour = GetCopy();

				neighbour.TerrainArrayEast--;

				neighbour.CheckCoordinates();

				if(neighbour.IsValid)
				{
					yield return neighbour;
				}	
			}

			//east
			{
				var neighbour = GetCopy();

				neighbour.TerrainArrayEast++;

				neighbour.CheckCoordinates();

				if(neighbour.IsValid)
				{
					yield return neighbour;
				}	
			}

			//north
			{
				var neighbour = GetCopy();

				neighbour.TerrainArrayNorth++;

				neighbour.CheckCoordinates();

				if(neighbour.IsValid)
				{
					yield return neighbour;
				}	
			}

			//south
			{
				var neighbour = GetCopy();

				neighbour.TerrainArrayNorth--;

				neighbour.CheckCoordinates();

				if(neighbour.IsValid)
				{
					yield return neighbour;
				}	
			}
		}
	}
}
