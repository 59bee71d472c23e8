/*
 * Holds a shared terrain height grid in world units, indexed [x, z], which pathfinding reads cell
 * by cell, together with the latest engagement-opportunity results. The grid is built from scaled
 * map heights by cropping the margins, swapping the axes, scaling and offsetting. It is then
 * dilated twice, so each cell holds the maximum height within two cross-shaped steps. Reads and
 * replacements of the grid are serialised by _lock, while the engagement calculation runs after
 * the lock is released.
 */
using SeltaVel.Ftd.Maps.EngagementOpportunityCalculations;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;

namespace SeltaVel.Ftd.Pathfinding
{
	public static class MapTerrainHeightDatabase
	{
		public static IFinalOutputs EngagementCalculationResults { get; private set; }

		public static float[,] terrainHeightMap = (float[,]) null;

		private static object _lock = new object();

		public static float GetHeight(int x, int z)
		{
			lock (_lock)
			{
				float[,] heights = terrainHeightMap;
				// With no grid loaded, every height reads as 0. Indices are not checked, so
				// callers must stay within the heightmap resolution.
				return heights == null ? 0.0f : heights[x, z];
			}
		}

		public static void SetTerrainHeightmapsFromScaledMapHeights(float[,] mapHeights, bool recalcMovementOpportunity = true)
		{
			lock (_lock)
			{
				terrainHeightMap = new float[MapConstants.HeightmapResolutionUsedEastWest, MapConstants.HeightmapResolutionUsedNorthSouth];
				for (int x = 0; x < MapConstants.HeightmapResolutionUsedEastWest; ++x)
				{
					for (int z = 0; z < MapConstants.HeightmapResolutionUsedNorthSouth; ++z)
						terrainHeightMap[x, z] = mapHeights[MapConstants.MarginNorthSouth + z, MapConstants.MarginEastWest + x] * WorldSpecification.i.BoardLayout.TerrainHeight + WorldSpecification.i.BoardLayout.SeaBed;
				}
				// After two passes, each cell holds the maximum of all cells within Manhattan
				// distance 2, so high ground appears wider to the search.
				terrainHeightMap = MapTerrainHeightDatabase.Dilate(terrainHeightMap);
				terrainHeightMap = MapTerrainHeightDatabase.Dilate(terrainHeightMap);
			}
			if (!recalcMovementOpportunity)
				return;
			EngagementCalculations engagementCalculations = new EngagementCalculations(mapHeights, true, WorldSpecification.i.BoardLayout);
			MapEngagementInfo information = engagementCalculations.DoTheFloodFills();
			EngagementCalculationResults = engagementCalculations.DetermineEngagementOpportunity(information);
		}

		public static void SetFakeEngagementCalcResults(IFinalOutputs outputs) => EngagementCalculationResults = outputs;

		public static void SetHeightmapsForTesting(float[,] mapHeights)
		{
			lock (_lock)
				terrainHeightMap = mapHeights;
		}

		private static float[,] Dilate(float[,] H)
		{
			int countX = H.GetLength(0);
			int countZ = H.GetLength(1);
			float[,] dilated = new float[countX, countZ];
			int nextXOffset = 1;
			int previousXOffset = -1;
			int nextZOffset = 1;
			int previousZOffset = -1;
			for (int x = 0; x < countX; ++x)
			{
				for (int z = 0; z < countZ; ++z)
				{
					// At the grid edges the offsets drop to 0, so the cell compares with itself
					// instead of reading outside the array.
					nextXOffset = x >= countX - 1 ? 0 : 1;
					previousXOffset = x == 0 ? 0 : -1;
					nextZOffset = z >= countZ - 1 ? 0 : 1;
					previousZOffset = z == 0 ? 0 : -1;
					dilated[x, z] = Mathf.Max(Mathf.Max(Mathf.Max(Mathf.Max(H[x, z], H[x + nextXOffset, z]), H[x + previousXOffset, z]), H[x, z + nextZOffset]), H[x, z + previousZOffset]);
				}
			}
			return dilated;
		}

		public static void Reset() => terrainHeightMap = (float[,]) null;
	}
}
