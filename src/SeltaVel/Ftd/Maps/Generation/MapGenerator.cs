/*
 * Builds the map terrain's height map and splat (alpha) map in memory and writes them to the
 * terrain data loaded as "MapTerrain". Callers prepare the arrays, edit them, then flush.
 * GenerateMap prepares blank arrays, while PrepForPartialChange loads them from the current
 * terrain. Each flush pushes heights to MapTerrainHeightDatabase and, outside unit tests, writes
 * to the TerrainData. A flush clears the matching prepared flag, and generating a terrain tile
 * clears the flushed flags so the next flush writes again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SeltaVel.Core.Constants;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using UnityEngine.UI;
namespace SeltaVel.Ftd.Maps.Generation
{
	public class MapGenerator
	{
		/// <summary>
		/// Hands the terrain's full current height map to the database with recalculation on. This
		/// is skipped under unit testing.
		/// </summary>
		public static void PassOverExistingTerrainData()
		{
			if (!Get.IsUnitTesting)
			{
				MapTerrainHeightDatabase.SetTerrainHeightmapsFromScaledMapHeights(MapGenerator.TD.Get().GetHeights(0, 0, MapConstants.HeightMapResolution, MapConstants.HeightMapResolution), true);
			}
		}

		/// <summary>
		/// Allocates empty arrays only when none are prepared, so prepared edits that are not yet
		/// flushed are kept. The splat array has five layers.
		/// </summary>
		private void PrepForFullChange()
		{
			if (!this._preppedHeight)
			{
				this.heightMap = new float[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];
				this._preppedHeight = true;
			}
			if (!this._preppedSplat)
			{
				this.alphaMaps = new float[MapConstants.SplatMapResolution, MapConstants.SplatMapResolution, 5];
				this._preppedSplat = true;
			}
		}

		/// <summary>
		/// Loads the terrain's current heights and alphamaps, so edits are applied on top of what
		/// is already there.
		/// </summary>
		public void PrepForPartialChange()
		{
			if (!this._preppedHeight)
			{
				this.heightMap = MapGenerator.TD.Get().GetHeights(0, 0, MapConstants.HeightMapResolution, MapConstants.HeightMapResolution);
				this._preppedHeight = true;
			}
			if (!this._preppedSplat)
			{
				this.alphaMaps = MapGenerator.TD.Get().GetAlphamaps(0, 0, MapConstants.HeightMapResolution - 1, MapConstants.HeightMapResolution - 1);
				this._preppedSplat = true;
			}
		}

		/// <summary>
		/// The order matters. Tiles are generated in parallel, then grid lines are cut into splat
		/// layer 0, then heights and splats are flushed. Each tile task writes only its own tile
		/// rectangle.
		/// </summary>
		public void GenerateMap()
		{
			this.PrepForFullChange();
			List<Task> tasks = new List<Task>();
			for (int i = 0; i < WorldSpecification.i.BoardLayout.EastWestTerrainCount; i++)
			{
				for (int j = 0; j < WorldSpecification.i.BoardLayout.NorthSouthTerrainCount; j++)
				{
					int xx = i;
					int yy = j;
					tasks.Add(new Task(delegate()
					{
						this.GenerateHeightMapForTerrain(xx, yy, true);
					}));
				}
			}
			new TaskThreadPool(tasks, true);
			this.MarkAlphaMapGridlines();
			this.FlushChangesHeight(true);
			this.FlushChangeSplat();
		}

		/// <summary>
		/// Does nothing when the data is already flushed or nothing is prepared. Outside unit tests
		/// the array is dropped after writing, so the next change must be prepared again. Under
		/// unit tests the array stays readable.
		/// </summary>
		public void FlushChangesHeight(bool recalcMovementOpportunity)
		{
			if (!this._changesFlushedHeight && this.heightMap != null)
			{
				MapTerrainHeightDatabase.SetTerrainHeightmapsFromScaledMapHeights(this.heightMap, recalcMovementOpportunity);
				if (!Get.IsUnitTesting)
				{
					TerrainData terrainData = MapGenerator.TD.Get();
					terrainData.SetHeights(0, 0, this.heightMap);
					this.heightMap = null;
				}
				this._changesFlushedHeight = true;
				this._preppedHeight = false;
			}
		}

		public void FlushChangeSplat()
		{
			if (!this._changesFlushedSplat && this.alphaMaps != null)
			{
				if (!Get.IsUnitTesting)
				{
					TerrainData terrainData = MapGenerator.TD.Get();
					terrainData.SetAlphamaps(0, 0, this.alphaMaps);
					this.alphaMaps = null;
				}
				this._changesFlushedSplat = true;
				this._preppedSplat = false;
			}
		}

		public void GenerateHeightMapForTerrain(int xTerrainCoord, int yTerrainCoord, bool updateSplatsToo)
		{
			// Clearing these flags lets the next flush write the new data.
			this._changesFlushedHeight = false;
			this._changesFlushedSplat = false;
			int heightMapResolutionPerTerrain = MapConstants.HeightMapResolutionPerTerrain;
			// Tile origin in map cells. For example, margin 16, 64 cells per terrain and terrain x
			// 2 give 144.
			int tileOriginX = MapConstants.MarginEastWest + xTerrainCoord * heightMapResolutionPerTerrain;
			int tileOriginY = MapConstants.MarginNorthSouth + yTerrainCoord * heightMapResolutionPerTerrain;
			WorldTerrainCoord worldTerrainCoord = new WorldTerrainCoord(xTerrainCoord, yTerrainCoord);
			BoardAndTerrainCoord boardAndTerrainCoord = worldTerrainCoord.ToBoardAndTerrain_FromAZeroReference();
			MapTerrainInfo terrainInfo = boardAndTerrainCoord.TerrainInfo;
			enumBiome biome = terrainInfo.Biome;
			float[,] noise = new float[heightMapResolutionPerTerrain, heightMapResolutionPerTerrain];
			// The noise fills one tile, and its octaves are capped at 4.
			new PerlinNoise(terrainInfo.PerlinFrequency, 1f, Mathf.Min(terrainInfo.PerlinOctaves, 4), terrainInfo.Seed).Run2D(noise);
			// Ratio of the layout's height-map resolution to cells per tile, used to map a
			// tile-local index into ApplyEdgeEffect's coordinates. For example, 128 over 64 gives
			// 2, so index 10 becomes 20.
			float edgeScale = 1f / (float)heightMapResolutionPerTerrain * (float)WorldSpecification.i.BoardLayout.HeightMapResolution;
			for (int i = 0; i < heightMapResolutionPerTerrain; i++)
			{
				for (int j = 0; j < heightMapResolutionPerTerrain; j++)
				{
					int mapX = tileOriginX + i;
					int mapY = tileOriginY + j;
					float height = terrainInfo.ApplyEdgeEffect(noise[j, i], (int)((float)j * edgeScale), (int)((float)i * edgeScale));
					// The map is indexed [row, column], that is [y, x].
					this.heightMap[mapY, mapX] = height;
					if (updateSplatsToo)
					{
						this.HeightAndBiomeToAlpha(mapY, mapX, height, biome);
					}
				}
			}
		}

		/// <summary>
		/// Repaints the splat layers from the current heights inside the margins, treating every
		/// cell as grassland.
		/// </summary>
		public void SetUpSplatsBasedOnHeights()
		{
			int heightMapResolutionPerTerrain = MapConstants.HeightMapResolutionPerTerrain;
			int marginNorthSouth = MapConstants.MarginNorthSouth;
			int marginEastWest = MapConstants.MarginEastWest;
			for (int i = marginNorthSouth; i < MapConstants.SplatMapResolution - marginNorthSouth; i++)
			{
				for (int j = marginEastWest; j < MapConstants.SplatMapResolution - marginEastWest; j++)
				{
					float height = this.heightMap[i, j];
					enumBiome biome = enumBiome.grassland;
					this.HeightAndBiomeToAlpha(i, j, height, biome);
				}
			}
		}

		/// <summary>
		/// The weight of base layer 0 falls linearly from 1 at height 0.25 to 0 at height 0.75,
		/// clamped by Mathf.Lerp. For grassland (layer 1), snow (2), sand (3) and lava (4), the
		/// biome's layer takes the remainder, so the weights sum to 1; for example, height 0.5
		/// gives 0.5 and 0.5. Water sets layer 0 to 1. A biome not listed keeps only the base
		/// weight.
		/// </summary>
		private void HeightAndBiomeToAlpha(int splatX, int splatY, float height, enumBiome biome)
		{
			float baseWeight = Mathf.Lerp(1f, 0f, (height - 0.25f) * 2f);
			this.alphaMaps[splatX, splatY, 0] = baseWeight;
			this.alphaMaps[splatX, splatY, 1] = 0f;
			this.alphaMaps[splatX, splatY, 2] = 0f;
			this.alphaMaps[splatX, splatY, 3] = 0f;
			this.alphaMaps[splatX, splatY, 4] = 0f;
			switch (biome)
			{
			case enumBiome.water:
				this.alphaMaps[splatX, splatY, 0] = 1f;
				break;
			case enumBiome.grassland:
				this.alphaMaps[splatX, splatY, 1] = 1f - baseWeight;
				break;
			case enumBiome.sand:
				this.alphaMaps[splatX, splatY, 3] = 1f - baseWeight;
				break;
			case enumBiome.snow:
				this.alphaMaps[splatX, splatY, 2] = 1f - baseWeight;
				break;
			case enumBiome.lava:
				this.alphaMaps[splatX, splatY, 4] = 1f - baseWeight;
				break;
			}
		}

		/// <summary>
		/// Zeroes layer 0 along one boundary line per board section: a column for each east-west
		/// section and a row for each north-south section. Each line spans the map between the
		/// margins, starting at the margin.
		/// </summary>
		public void MarkAlphaMapGridlines()
		{
			int marginNorthSouth = MapConstants.MarginNorthSouth;
			int marginEastWest = MapConstants.MarginEastWest;
			int boardEdge = marginEastWest;
			for (int i = 0; i < WorldSpecification.i.BoardLayout.EastWestBoardSectionCount; i++)
			{
				int j = marginNorthSouth;
				while (j < MapConstants.HeightMapResolution - marginNorthSouth)
				{
					int edgeColumn = Mathf.FloorToInt((float)boardEdge);
					int row = Mathf.FloorToInt((float)j);
					this.alphaMaps[row, edgeColumn, 0] = 0f;
					j++;
				}
				// Steps on by one section width to the next boundary.
				boardEdge += MapConstants.HeightMapResolutionPerTerrain * WorldSpecification.i.BoardLayout.TerrainsPerBoard;
			}
			boardEdge = marginNorthSouth;
			for (int k = 0; k < WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount; k++)
			{
				int column = marginEastWest;
				while (column < MapConstants.HeightMapResolution - marginEastWest)
				{
					int edgeRow = Mathf.FloorToInt((float)boardEdge);
					int columnIndex = Mathf.FloorToInt((float)column);
					this.alphaMaps[edgeRow, columnIndex, 0] = 0f;
					column++;
				}
				boardEdge += MapConstants.HeightMapResolutionPerTerrain * WorldSpecification.i.BoardLayout.TerrainsPerBoard;
			}
		}

		/// <summary>
		/// The prepared flags record that the working arrays hold data, and the flushed flags
		/// record that this data has been written.
		/// </summary>
		private bool _preppedHeight;
		private bool _preppedSplat;
		private bool _changesFlushedHeight;
		private bool _changesFlushedSplat;
		public float[,] heightMap;
		public float[,,] alphaMaps;
		/// <summary>
		/// Loader for the terrain data asset named "MapTerrain". Every terrain read and write in
		/// this class goes through its Get.
		/// </summary>
		private static LoaderSimple<TerrainData> TD = new LoaderSimple<TerrainData>("MapTerrain");
	}
}
