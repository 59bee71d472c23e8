/*
 * Shared working state for the engagement flood fills, plus the disc search that turns
 * reachability into engagement. The visited grids stop each fill from queuing a cell twice. The
 * reachable grids record the cells the fills reached, and CheckFor later reads one of them.
 */
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using UnityEngine.UI;
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class MapEngagementInfo
	{
		/// <summary>
		/// Scans the bounding box of a disc of radius elementsBlockade around (x, y). The box is
		/// clipped first to the map and then to the given limits. Returns true at the first set
		/// cell strictly inside the disc. Example: radius 2.5 searches a 7 by 7 box, where offset
		/// (2, 1) counts (5 &lt; 6.25) but (2, 2) does not. A radius of zero always returns false.
		/// </summary>
		public static bool CheckFor(int x, int y, float elementsBlockade, bool[,] checkGrid, int xMinLimit, int xMaxLimit, int yMinLimit, int yMaxLimit)
		{
			int xMin = x - Mathf.CeilToInt(elementsBlockade);
			int xMax = x + Mathf.CeilToInt(elementsBlockade);
			int yMin = y - Mathf.CeilToInt(elementsBlockade);
			int yMax = y + Mathf.CeilToInt(elementsBlockade);
			xMin = Mathf.Max(0, xMin);
			yMin = Mathf.Max(0, yMin);
			xMax = Mathf.Min(MapConstants.HeightMapResolution - 1, xMax);
			yMax = Mathf.Min(MapConstants.HeightMapResolution - 1, yMax);
			xMin = Mathf.Clamp(xMin, xMinLimit, xMaxLimit);
			xMax = Mathf.Clamp(xMax, xMinLimit, xMaxLimit);
			yMin = Mathf.Clamp(yMin, yMinLimit, yMaxLimit);
			yMax = Mathf.Clamp(yMax, yMinLimit, yMaxLimit);
			float radiusSquared = elementsBlockade * elementsBlockade;
			for (int i = xMin; i <= xMax; i++)
			{
				for (int j = yMin; j <= yMax; j++)
				{
					if ((float)((i - x) * (i - x) + (j - y) * (j - y)) < radiusSquared)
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

		public bool[,] VisitedWaterCalc = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public bool[,] VisitedLandCalc = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public bool[,] ReachableFromWater = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public bool[,] ReachableFromLand = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		/// <summary>
		/// DoTheFloodFills replaces this with a reference to the scaled height array.
		/// </summary>
		public float[,] TerrainHeights = new float[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];
	}
}
