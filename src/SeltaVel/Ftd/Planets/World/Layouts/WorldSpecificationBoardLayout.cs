/*
 * Describes the world's board layout: terrain size, heightmap resolution, terrains per board,
 * vertical extent, and the 2D grid of board sections indexed [east, north]. The constructor sets
 * the size defaults but leaves the grid null; FirstCreationInitiate builds a fresh grid, or
 * loading supplies one and PostLoadInitiate finishes each section. The derived counts and sizes
 * are all computed from the grid dimensions and TerrainsPerBoard, so they read the grid each time.
 * ApplyNewBoardDimensions resamples the current terrain and section data onto a grid of a new
 * size.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.World.Areas;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Layouts
{
	public class WorldSpecificationBoardLayout
	{
		public float TerrainSize { get; set; }

		public int HeightMapResolution { get; set; }

		public int TerrainsPerBoard { get; set; }

		public MapBoardSection[,] BoardSections { get; set; }

		public int WorldHeightAndDepth { get; set; }

		public int StitchWidth { get; set; }

		public float EdgeEffectDistance { get; set; }

		/// <summary>
		/// Static, so it is shared by every layout and never serialized.
		/// </summary>
		[JsonIgnore] public static float VisibleRadiusMaximum { get; set; } = 3700f;

		/// <summary>
		/// 5 units larger than TerrainSize, giving neighbouring terrains an overlap.
		/// </summary>
		[JsonIgnore] public float TerrainSizeToGiveOverlap => TerrainSize + 5f;

		/// <summary>
		/// North-south is the grid's second dimension and east-west its first; both need
		/// BoardSections to be set.
		/// </summary>
		[JsonIgnore] public int NorthSouthBoardSectionCount
		{
			get
			{
				return BoardSections.GetLength(1);
			}
		}

		[JsonIgnore] public int EastWestBoardSectionCount
		{
			get
			{
				return BoardSections.GetLength(0);
			}
		}

		[JsonIgnore] public float SeaBed
		{
			get
			{
				return -WorldHeightAndDepth;
			}
		}

		/// <summary>
		/// Twice WorldHeightAndDepth, which is 1000 with the defaults.
		/// </summary>
		[JsonIgnore] public float TerrainHeight
		{
			get
			{
				return WorldHeightAndDepth * 2;
			}
		}

		[JsonIgnore] public int NorthSouthTerrainCount
		{
			get
			{
				return NorthSouthBoardSectionCount * TerrainsPerBoard;
			}
		}

		[JsonIgnore] public int EastWestTerrainCount
		{
			get
			{
				return EastWestBoardSectionCount * TerrainsPerBoard;
			}
		}

		[JsonIgnore] public float NorthSouthSize
		{
			get
			{
				return NorthSouthTerrainCount * TerrainSize;
			}
		}

		[JsonIgnore] public float EastWestSize
		{
			get
			{
				return EastWestTerrainCount * TerrainSize;
			}
		}

		/// <summary>
		/// 1024 × 5 = 5120 with the defaults.
		/// </summary>
		[JsonIgnore] public float BoardSectionSize
		{
			get
			{
				return TerrainSize * TerrainsPerBoard;
			}
		}

		[JsonIgnore] public int BoardSectionCount
		{
			get
			{
				return NorthSouthBoardSectionCount * EastWestBoardSectionCount;
			}
		}

		[JsonIgnore] public float SensibleMinimumAltitude
		{
			get
			{
				return -WorldHeightAndDepth;
			}
		}

		/// <summary>
		/// Reads the global WorldSpecification.i layout rather than this instance: the larger of
		/// twice SpaceEnds and three times the depth (1500 by default).
		/// </summary>
		[JsonIgnore] public float SensibleMaximumAltitude
		{
			get
			{
				return Mathf.Max(WorldSpecification.i.Physics.SpaceEnds * 2f,
				                 WorldSpecification.i.BoardLayout.WorldHeightAndDepth * 3);
			}
		}

		public WorldSpecificationBoardLayout()
		{
			TerrainSize         = 1024f;
			HeightMapResolution = 257;
			TerrainsPerBoard    = 5;
			WorldHeightAndDepth = 500;
			StitchWidth          = 30;
			EdgeEffectDistance   = 100f;
		}

		/// <summary>
		/// Every grid cell must be non-null here; there is no null check.
		/// </summary>
		public void PostLoadInitiate(WorldSpecificationAreas areas)
		{
			for (int i = this.BoardSections.GetLength(0), j = this.BoardSections.GetLength(1), k = 0; k < i; k++)
			{
				for (int l = 0; l < j; l++)
				{
					this.BoardSections[k, l].PostLoadInitiate(areas);
				}
			}
		}

		public void FirstCreationInitiate()
		{
			// A fixed 15 × 15 grid; with 5 terrains per board that is 75 terrains, or 76800 units,
			// per side.
			this.BoardSections = new MapBoardSection[15, 15];
			for (int i = this.BoardSections.GetLength(0), j = this.BoardSections.GetLength(1), k = 0; k < i; k++)
			{
				int north = 0;
				while (north < j)
				{
					this.BoardSections[k, north] = new MapBoardSection(new BoardCoord
					                                                 {
						                                                 BoardEast  = k,
						                                                 BoardNorth = north
					                                                 },
					                                                 this.TerrainsPerBoard);
					north++;
				}
			}
		}

		/// <summary>
		/// Unlike AllTerrainFn, null cells are passed straight to fn.
		/// </summary>
		public void AllBoardsFn(Action<MapBoardSection> fn)
		{
			for (int i = this.BoardSections.GetLength(0), j = this.BoardSections.GetLength(1), k = 0; k < i; k++)
			{
				for (int l = 0; l < j; l++)
				{
					fn(this.BoardSections[k, l]);
				}
			}
		}

		/// <summary>
		/// Each new terrain copies the old terrain at floor(index × oldCount / newCount); going
		/// from 75 to 30 terrains, new index 7 reads old index floor(17.5) = 17. Board sections are
		/// sampled the same way. The derived counts read the old grid and TerrainsPerBoard until
		/// the two final assignments, so those must stay last.
		/// </summary>
		public void ApplyNewBoardDimensions(int boardsEastWest, int boardsNorthSouth, int terrainsPerBoard)
		{
			MapBoardSection[,] array = new MapBoardSection[boardsEastWest, boardsNorthSouth];
			for (int i = 0; i < boardsEastWest; i++)
			{
				int north = 0;
				while (north < boardsNorthSouth)
				{
					array[i, north] = new MapBoardSection(new BoardCoord
					                                    {
						                                    BoardEast  = i,
						                                    BoardNorth = north
					                                    }, terrainsPerBoard);
					north++;
				}
			}

			int terrainsEastWest = boardsEastWest * terrainsPerBoard;
			int terrainsNorthSouth = boardsNorthSouth * terrainsPerBoard;
			for (int j = 0; j < terrainsEastWest; j++)
			{
				for (int k = 0; k < terrainsNorthSouth; k++)
				{
					int sourceEast = Mathf.FloorToInt((float)j * (float)EastWestTerrainCount / terrainsEastWest);
					int sourceNorth = Mathf.FloorToInt((float)k * (float)NorthSouthTerrainCount / terrainsNorthSouth);
					var    worldTerrainCoord = new WorldTerrainCoord(sourceEast, sourceNorth);
					var  boardAndTerrainCoord = worldTerrainCoord.ToBoardAndTerrain_FromAZeroReference();
					MapTerrainInfo terrainInfo = boardAndTerrainCoord.TerrainInfo;
					if (terrainInfo != null)
					{
						// The integer division picks the board, and the remainder picks the
						// terrain inside it.
						MapTerrainInfo mapTerrainInfo = array[Mathf.FloorToInt(j / terrainsPerBoard),
						                                      Mathf.FloorToInt(k / terrainsPerBoard)]
						                                .Terrains[j % terrainsPerBoard, k % terrainsPerBoard];
						// The coordinates are not copied, so each new entry keeps the position it
						// was built with.
						terrainInfo.CopyVariablesTo(mapTerrainInfo, false);
						continue;
					}

					// A null source is only logged, and that target keeps its constructor
					// defaults.
					AdvLogger.LogError("Interpolation error", LogOptions.ForcedNotUploadable);
				}
			}

			for (int l = 0; l < boardsEastWest; l++)
			{
				for (int m = 0; m < boardsNorthSouth; m++)
				{
					int boardEast  = Mathf.FloorToInt((float)l * (float)EastWestBoardSectionCount / boardsEastWest);
					int boardNorth = Mathf.FloorToInt((float)m * (float)NorthSouthBoardSectionCount / boardsNorthSouth);
					MapBoardSection mapBoardSection = this.BoardSections[boardEast, boardNorth];
					if (mapBoardSection != null)
					{
						MapBoardSection target = array[l, m];
						mapBoardSection.CopyVariablesTo(target);
					}
					else
					{
						AdvLogger.LogError("Interpolation error", LogOptions.ForcedNotUploadable);
					}
				}
			}

			this.BoardSections   = array;
			this.TerrainsPerBoard = terrainsPerBoard;
		}

		/// <summary>
		/// An in-range board returns the stored coordinate of that terrain, but the terrain indices
		/// are not range-checked and throw if outside the grid; an out-of-range board returns a new
		/// coordinate built from the arguments.
		/// </summary>
		public BoardAndTerrainCoord Pick(int xBoardSectionIndex, int zBoardSectionIndex, int xInPlayArrayElement, int zInPlayArrayElement)
		{
			if (xBoardSectionIndex >= 0 && xBoardSectionIndex < EastWestBoardSectionCount && zBoardSectionIndex >= 0 && zBoardSectionIndex < NorthSouthBoardSectionCount)
			{
				return BoardSections[xBoardSectionIndex, zBoardSectionIndex].Terrains[xInPlayArrayElement, zInPlayArrayElement].BoardAndTerrainCoordinates;
			}
			return new BoardAndTerrainCoord
			{
				BoardEast = xBoardSectionIndex,
				BoardNorth = zBoardSectionIndex,
				TerrainArrayEast = xInPlayArrayElement,
				TerrainArrayNorth = zInPlayArrayElement
			};
		}


		/// <summary>
		/// Clamps x and z to a board centred on the origin, and y to between
		/// SensibleMinimumAltitude and three times SensibleMaximumAltitude; a scale of 1 leaves the
		/// horizontal limits at the full half sizes.
		/// </summary>
		public Vector3d KeepOnBoard(Vector3d p)
		{
			float scale = 1f;
			p.x = Clamping.Clamp(p.x, -EastWestSize / 2f * scale, EastWestSize / 2f * scale);
			p.z = Clamping.Clamp(p.z, -NorthSouthSize / 2f * scale, NorthSouthSize / 2f * scale);
			p.y = Clamping.Clamp(p.y, SensibleMinimumAltitude, SensibleMaximumAltitude * 3f);
			return p;
		}
	}
}
