using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using UnityEngine.UI;
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class MapEngagementInfo
	{
		/// <summary>
		/// Scans the square around (x, y), clipped to the map and then to the section, and counts
		/// only cells strictly inside the radius.
		/// </summary>
		public static bool CheckFor(int x, int y, float elementsBlockade, bool[,] checkGrid, int xMinLimit, int xMaxLimit, int yMinLimit, int yMaxLimit)
		{
			int num = x - Mathf.CeilToInt(elementsBlockade);
			int num2 = x + Mathf.CeilToInt(elementsBlockade);
			int num3 = y - Mathf.CeilToInt(elementsBlockade);
			int num4 = y + Mathf.CeilToInt(elementsBlockade);
			num = Mathf.Max(0, num);
			num3 = Mathf.Max(0, num3);
			num2 = Mathf.Min(MapConstants.HeightMapResolution - 1, num2);
			num4 = Mathf.Min(MapConstants.HeightMapResolution - 1, num4);
			num = Mathf.Clamp(num, xMinLimit, xMaxLimit);
			num2 = Mathf.Clamp(num2, xMinLimit, xMaxLimit);
			num3 = Mathf.Clamp(num3, yMinLimit, yMaxLimit);
			num4 = Mathf.Clamp(num4, yMinLimit, yMaxLimit);
			float num5 = elementsBlockade * elementsBlockade;
			for (int i = num; i <= num2; i++)
			{
				for (int j = num3; j <= num4; j++)
				{
					if ((float)((i - x) * (i - x) + (j - y) * (j - y)) < num5)
					{
						if (checkGrid[i, j])
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Visited flags are separate for water and land, so the two fills do not block each other.
		/// </summary>
		public bool[,] VisitedWaterCalc = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public bool[,] VisitedLandCalc = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public bool[,] ReachableFromWater = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public bool[,] ReachableFromLand = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public float[,] TerrainHeights = new float[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];
	}
}
