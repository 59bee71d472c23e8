/*
 * Holds the map model's sizes: a 1025-sample heightmap is split into equal blocks per terrain,
 * sized to fit the larger of the two terrain counts. Margins then centre the used area on each
 * axis. Every derived property recomputes from WorldSpecification's board layout on each read, so
 * the values follow the current world.
 */
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	public static class MapConstants
	{
		public static int HeightMapResolution = 1025;

		public static int SplatMapResolution = 1024;

		public static float mapHeight = 20f;

		public static Vector3 mapCentre = new Vector3(0f, 3000f, 0f);

		public static int HeightMapResolutionPerTerrain
		{
			get
			{
				// Integer division happens before the float cast. With 5 east-west and 3
				// north-south terrains this gives 1024/5 = 204, which leaves EW margin
				// (1025-1020)/2 = 2 and NS margin (1025-612)/2 = 206.
				return Mathf.FloorToInt((float)((MapConstants.HeightMapResolution - 1) / Mathf.Max(WorldSpecification.i.BoardLayout.EastWestTerrainCount, WorldSpecification.i.BoardLayout.NorthSouthTerrainCount)));
			}
		}

		public static int HeightmapResolutionPerBoardSection
		{
			get
			{
				return MapConstants.HeightMapResolutionPerTerrain * WorldSpecification.i.BoardLayout.TerrainsPerBoard;
			}
		}

		public static int MarginEastWest
		{
			get
			{
				return (MapConstants.HeightMapResolution - MapConstants.HeightMapResolutionPerTerrain * WorldSpecification.i.BoardLayout.EastWestTerrainCount) / 2;
			}
		}

		public static int MarginNorthSouth
		{
			get
			{
				return (MapConstants.HeightMapResolution - MapConstants.HeightMapResolutionPerTerrain * WorldSpecification.i.BoardLayout.NorthSouthTerrainCount) / 2;
			}
		}

		public static int HeightmapResolutionUsedEastWest
		{
			get
			{
				// The used resolution subtracts both margins; in the example above that gives 1021
				// east-west and 613 north-south.
				return MapConstants.HeightMapResolution - MapConstants.MarginEastWest - MapConstants.MarginEastWest;
			}
		}

		public static int HeightmapResolutionUsedNorthSouth
		{
			get
			{
				return MapConstants.HeightMapResolution - MapConstants.MarginNorthSouth - MapConstants.MarginNorthSouth;
			}
		}

		public static float MapDimensionUsedEastWest
		{
			get
			{
				// The same margins in samples are subtracted from 1000 to get the map's used
				// extent in map units. MapToWorld divides and multiplies by these values.
				return (float)(1000 - MapConstants.MarginEastWest - MapConstants.MarginEastWest);
			}
		}

		public static float MapDimensionUsedNorthSouth
		{
			get
			{
				return (float)(1000 - MapConstants.MarginNorthSouth - MapConstants.MarginNorthSouth);
			}
		}

		public static void UpdatePosition()
		{
		}
	}
}
