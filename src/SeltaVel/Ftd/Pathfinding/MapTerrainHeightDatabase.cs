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
				// A missing heightmap reads as height 0 everywhere.
				float[,] numArray = terrainHeightMap;
				return numArray == null ? 0.0f : numArray[x, z];
			}
		}

		public static void SetTerrainHeightmapsFromScaledMapHeights(float[,] mapHeights, bool recalcMovementOpportunity = true)
		{
			lock (_lock)
			{
				terrainHeightMap = new float[MapConstants.HeightmapResolutionUsedEastWest, MapConstants.HeightmapResolutionUsedNorthSouth];
				for (int index1 = 0; index1 < MapConstants.HeightmapResolutionUsedEastWest; ++index1)
				{
					for (int index2 = 0; index2 < MapConstants.HeightmapResolutionUsedNorthSouth; ++index2)
						terrainHeightMap[index1, index2] = mapHeights[MapConstants.MarginNorthSouth + index2, MapConstants.MarginEastWest + index1] * WorldSpecification.i.BoardLayout.TerrainHeight + WorldSpecification.i.BoardLayout.SeaBed;
				}
				// Two dilation passes spread each peak two cells, keeping paths away from slopes.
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

		/// <summary>
		/// Each cell takes the maximum of itself and its four edge neighbours; at the edges the
		/// missing neighbour is replaced by the cell itself.
		/// </summary>
		private static float[,] Dilate(float[,] H)
		{
			int length1 = H.GetLength(0);
			int length2 = H.GetLength(1);
			float[,] numArray = new float[length1, length2];
			int num1 = 1;
			int num2 = -1;
			int num3 = 1;
			int num4 = -1;
			for (int index1 = 0; index1 < length1; ++index1)
			{
				for (int index2 = 0; index2 < length2; ++index2)
				{
					num1 = index1 >= length1 - 1 ? 0 : 1;
					num2 = index1 == 0 ? 0 : -1;
					num3 = index2 >= length2 - 1 ? 0 : 1;
					num4 = index2 == 0 ? 0 : -1;
					numArray[index1, index2] = Mathf.Max(Mathf.Max(Mathf.Max(Mathf.Max(H[index1, index2], H[index1 + num1, index2]), H[index1 + num2, index2]), H[index1, index2 + num3]), H[index1, index2 + num4]);
				}
			}
			return numArray;
		}

		public static void Reset() => terrainHeightMap = (float[,]) null;
	}
}
