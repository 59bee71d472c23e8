using System.Collections.Generic;
using System.Threading.Tasks;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using UnityEngine.UI;
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class EngagementCalculations
	{
		/// <summary>
		/// Converts normalised heights to metres: height times TerrainHeight plus SeaBed. swapAxis
		/// transposes the input so the result is indexed [east, north].
		/// </summary>
		public EngagementCalculations(float[,] terrainHeights, bool swapAxis, WorldSpecificationBoardLayout layout)
		{
			this._terrainHeights = new float[terrainHeights.GetLength(0), terrainHeights.GetLength(1)];
			if (swapAxis)
			{
				for (int i = 0; i < MapConstants.HeightmapResolutionUsedEastWest; i++)
				{
					int j = 0;
					while (j < MapConstants.HeightmapResolutionUsedNorthSouth)
					{
						this._terrainHeights[i, j] = terrainHeights[j, i] * layout.TerrainHeight + layout.SeaBed;
						j++;
					}
				}
			}
			else
			{
				for (int k = 0; k < MapConstants.HeightmapResolutionUsedEastWest; k++)
				{
					int l = 0;
					while (l < MapConstants.HeightmapResolutionUsedNorthSouth)
					{
						this._terrainHeights[k, l] = terrainHeights[k, l] * layout.TerrainHeight + layout.SeaBed;
						l++;
					}
				}
			}
			this._layout = layout;
			this._elementInMetresEastWest = this._layout.EastWestSize / (float)MapConstants.MapDimensionUsedEastWest;
			this._elementInMetresNorthSouth = this._layout.NorthSouthSize / (float)MapConstants.MapDimensionUsedNorthSouth;
		}

		/// <summary>
		/// Runs one water fill and one land fill per board section, in parallel, into a single
		/// shared result.
		/// </summary>
		public MapEngagementInfo DoTheFloodFills()
		{
			MapEngagementInfo realInfo = new MapEngagementInfo
			{
				TerrainHeights = this._terrainHeights
			};
			List<Task> list = new List<Task>();
			for (int i = 0; i < this._layout.EastWestBoardSectionCount; i++)
			{
				for (int j = 0; j < this._layout.NorthSouthBoardSectionCount; j++)
				{
					int east = i;
					int north = j;
					list.Add(new Task(delegate()
					{
						this.DoOne(east, north, realInfo);
					}));
				}
			}
			new TaskThreadPool(list, true);
			return realInfo;
		}

		/// <summary>
		/// Each fill is bounded to its own section, so parallel fills touch disjoint cells.
		/// </summary>
		private void DoOne(int east, int north, MapEngagementInfo info)
		{
			int num;
			int num2;
			int num3;
			int num4;
			this.GetXYLimits(east, north, out num, out num2, out num3, out num4);
			MapFill mapFill = new MapFill(info, num, num2, num3, num4);
			float num5;
			float num6;
			this.GetWaterGarrison(east, north, out num5, out num6);
			// The seed is the section centre plus the garrison offset converted from metres to
			// elements.
			float num7 = ((float)num + (float)num2) / 2f + num5;
			float num8 = ((float)num3 + (float)num4) / 2f + num6;
			mapFill.Run(new MapFillOperationWater(Rounding.FloatToInt(num7), Rounding.FloatToInt(num8)));
			this.GetLandGarrison(east, north, out num5, out num6);
			num7 = ((float)num + (float)num2) / 2f + num5;
			num8 = ((float)num3 + (float)num4) / 2f + num6;
			mapFill.Run(new MapFillOperationLand(Rounding.FloatToInt(num7), Rounding.FloatToInt(num8)));
		}

		private void GetLandGarrison(int east, int north, out float offsetX, out float offsetY)
		{
			MapBoardSection mapBoardSection = this._layout.BoardSections[east, north];
			Vector3? landGarrisonLocation = mapBoardSection.LandGarrisonLocation;
			// A section without its own land garrison falls back to the shared garrison location.
			this.GetGarrison((landGarrisonLocation == null) ? mapBoardSection.GarrisonLocation : landGarrisonLocation.GetValueOrDefault(), out offsetX, out offsetY);
		}

		private void GetWaterGarrison(int east, int north, out float offsetX, out float offsetY)
		{
			MapBoardSection mapBoardSection = this._layout.BoardSections[east, north];
			this.GetGarrison(mapBoardSection.GarrisonLocation, out offsetX, out offsetY);
		}

		private void GetGarrison(Vector3 garrisonLocalMeters, out float offsetX, out float offsetY)
		{
			offsetX = garrisonLocalMeters.x / this._elementInMetresEastWest;
			offsetY = garrisonLocalMeters.z / this._elementInMetresNorthSouth;
		}

		/// <summary>
		/// Side length of one board section in heightmap elements.
		/// </summary>
		public int Jump()
		{
			int result = MapConstants.HeightMapResolutionPerTerrain * this._layout.TerrainsPerBoard;
			return result;
		}

		/// <summary>
		/// The limits are inclusive: xMax = xMin + Jump - 1.
		/// </summary>
		public void GetXYLimits(int east, int north, out int xMin, out int xMax, out int yMin, out int yMax)
		{
			int num = this.Jump();
			xMin = MapConstants.MarginEastWest + east * num;
			yMin = MapConstants.MarginNorthSouth + north * num;
			xMax = xMin + num - 1;
			yMax = yMin + num - 1;
		}

		public FinalOutputs DetermineEngagementOpportunity(MapEngagementInfo info)
		{
			float num = this._layout.EastWestSize / (float)MapConstants.MapDimensionUsedEastWest;
			float num2 = this._layout.NorthSouthSize / (float)MapConstants.MapDimensionUsedNorthSouth;
			float num3 = (num + num2) / 2f;
			// The blockade distance is converted to elements using the mean element size of the
			// two axes.
			float elementsBlockade = CampaignConstants.blockadeStartDistance / num3;
			FinalOutputs finals = new FinalOutputs(this._layout);
			List<Task> list = new List<Task>();
			for (int i = 0; i < this._layout.EastWestBoardSectionCount; i++)
			{
				for (int j = 0; j < this._layout.NorthSouthBoardSectionCount; j++)
				{
					int east = i;
					int north = j;
					list.Add(new Task(delegate()
					{
						this.DoJob(east, north, elementsBlockade, finals, info);
					}));
				}
			}
			new TaskThreadPool(list, true);
			return finals;
		}

		/// <summary>
		/// A cell is engageable when a reachable cell of the same section lies within the blockade
		/// radius.
		/// </summary>
		private void DoJob(int east, int north, float elementsBlockade, FinalOutputs finals, MapEngagementInfo info)
		{
			int num;
			int num2;
			int num3;
			int num4;
			this.GetXYLimits(east, north, out num, out num2, out num3, out num4);
			for (int i = num; i <= num2; i++)
			{
				int j = num3;
				while (j <= num4)
				{
					finals.EngageableFromWater[i, j] = MapEngagementInfo.CheckFor(i, j, elementsBlockade, info.ReachableFromWater, num, num2, num3, num4);
					finals.EngageableFromLand[i, j] = MapEngagementInfo.CheckFor(i, j, elementsBlockade, info.ReachableFromLand, num, num2, num3, num4);
					j++;
				}
			}
		}

		public readonly float[,] _terrainHeights;

		private readonly WorldSpecificationBoardLayout _layout;

		private readonly float _elementInMetresEastWest;

		private readonly float _elementInMetresNorthSouth;
	}
}
