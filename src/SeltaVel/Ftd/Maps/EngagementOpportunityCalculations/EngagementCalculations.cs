/*
 * Works out, for each board section of a map, which height-map cells can be reached from the
 * section's garrison over water and over land, and then which cells lie within blockade range of a
 * reached cell. The constructor builds a scaled height grid. DoTheFloodFills runs one water fill
 * and one land fill per section into a shared MapEngagementInfo. DetermineEngagementOpportunity
 * turns that info into a FinalOutputs grid, so it must be given the info the fills produced. Every
 * per-section task takes its rectangle from GetXYLimits, so the tasks write separate parts of the
 * shared arrays.
 */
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
		/// Each raw height is multiplied by layout.TerrainHeight and then layout.SeaBed is added.
		/// With swapAxis the source is read transposed, so source [j, i] lands at [i, j]. Only the
		/// first HeightmapResolutionUsedEastWest by HeightmapResolutionUsedNorthSouth cells are
		/// written, and the rest stay zero. Example: raw 0.2, TerrainHeight 500 and SeaBed -100
		/// give 0, a height that blocks both the land and the water fill.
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
			// Metres covered by one grid element along each axis. GetGarrison divides garrison
			// offsets by these values.
			this._elementInMetresEastWest = this._layout.EastWestSize / (float)MapConstants.MapDimensionUsedEastWest;
			this._elementInMetresNorthSouth = this._layout.NorthSouthSize / (float)MapConstants.MapDimensionUsedNorthSouth;
		}

		public MapEngagementInfo DoTheFloodFills()
		{
			// The info holds a reference to this object's height array, not a copy, so the fills
			// read the scaled heights built in the constructor.
			MapEngagementInfo realInfo = new MapEngagementInfo
			{
				TerrainHeights = this._terrainHeights
			};
			List<Task> tasks = new List<Task>();
			for (int i = 0; i < this._layout.EastWestBoardSectionCount; i++)
			{
				for (int j = 0; j < this._layout.NorthSouthBoardSectionCount; j++)
				{
					// These are copies of the loop counters, so each task captures its own section
					// indices rather than the shared counters.
					int east = i;
					int north = j;
					tasks.Add(new Task(delegate()
					{
						this.DoOne(east, north, realInfo);
					}));
				}
			}
			// Each task handed to TaskThreadPool writes only inside its own section rectangle of
			// realInfo.
			new TaskThreadPool(tasks, true);
			return realInfo;
		}

		/// <summary>
		/// Runs the water fill from the section centre shifted by the garrison location, then the
		/// land fill from the land garrison. Both fills share one MapFill, so both are held to the
		/// same section rectangle. Example: xMin 10 and xMax 137 give a centre of 73.5, and an
		/// offset of 4.2 moves the seed to 77.7 before Rounding.FloatToInt.
		/// </summary>
		private void DoOne(int east, int north, MapEngagementInfo info)
		{
			int xMin;
			int xMax;
			int yMin;
			int yMax;
			this.GetXYLimits(east, north, out xMin, out xMax, out yMin, out yMax);
			MapFill mapFill = new MapFill(info, xMin, xMax, yMin, yMax);
			float offsetX;
			float offsetY;
			this.GetWaterGarrison(east, north, out offsetX, out offsetY);
			float seedX = ((float)xMin + (float)xMax) / 2f + offsetX;
			float seedY = ((float)yMin + (float)yMax) / 2f + offsetY;
			mapFill.Run(new MapFillOperationWater(Rounding.FloatToInt(seedX), Rounding.FloatToInt(seedY)));
			this.GetLandGarrison(east, north, out offsetX, out offsetY);
			seedX = ((float)xMin + (float)xMax) / 2f + offsetX;
			seedY = ((float)yMin + (float)yMax) / 2f + offsetY;
			mapFill.Run(new MapFillOperationLand(Rounding.FloatToInt(seedX), Rounding.FloatToInt(seedY)));
		}

		private void GetLandGarrison(int east, int north, out float offsetX, out float offsetY)
		{
			MapBoardSection mapBoardSection = this._layout.BoardSections[east, north];
			Vector3? landGarrisonLocation = mapBoardSection.LandGarrisonLocation;
			// When the section has no separate land garrison, the general garrison location is
			// used instead.
			this.GetGarrison((landGarrisonLocation == null) ? mapBoardSection.GarrisonLocation : landGarrisonLocation.GetValueOrDefault(), out offsetX, out offsetY);
		}

		private void GetWaterGarrison(int east, int north, out float offsetX, out float offsetY)
		{
			MapBoardSection mapBoardSection = this._layout.BoardSections[east, north];
			this.GetGarrison(mapBoardSection.GarrisonLocation, out offsetX, out offsetY);
		}

		/// <summary>
		/// Converts a garrison offset in metres to grid elements. Local x maps to east-west and
		/// local z to north-south, and the height component y is ignored.
		/// </summary>
		private void GetGarrison(Vector3 garrisonLocalMeters, out float offsetX, out float offsetY)
		{
			offsetX = garrisonLocalMeters.x / this._elementInMetresEastWest;
			offsetY = garrisonLocalMeters.z / this._elementInMetresNorthSouth;
		}

		/// <summary>
		/// Side length of one board section in grid elements. For example, 64 elements per terrain
		/// and 2 terrains per board give 128.
		/// </summary>
		public int Jump()
		{
			return MapConstants.HeightMapResolutionPerTerrain * this._layout.TerrainsPerBoard;
		}

		/// <summary>
		/// Gives the inclusive cell rectangle of a section, shifted by the map margins. Example:
		/// margin 16, section size 128 and east 1 give xMin 144 and xMax 271.
		/// </summary>
		public void GetXYLimits(int east, int north, out int xMin, out int xMax, out int yMin, out int yMax)
		{
			int sectionSize = this.Jump();
			xMin = MapConstants.MarginEastWest + east * sectionSize;
			yMin = MapConstants.MarginNorthSouth + north * sectionSize;
			xMax = xMin + sectionSize - 1;
			yMax = yMin + sectionSize - 1;
		}

		public FinalOutputs DetermineEngagementOpportunity(MapEngagementInfo info)
		{
			float elementSizeEastWest = this._layout.EastWestSize / (float)MapConstants.MapDimensionUsedEastWest;
			float elementSizeNorthSouth = this._layout.NorthSouthSize / (float)MapConstants.MapDimensionUsedNorthSouth;
			// The blockade distance is converted using the mean of the two element sizes, so the
			// check radius is one circle in elements even when elements are not square. For
			// example, 10 m and 12 m elements average to 11 m.
			float meanElementSize = (elementSizeEastWest + elementSizeNorthSouth) / 2f;
			float elementsBlockade = CampaignConstants.blockadeStartDistance / meanElementSize;
			FinalOutputs finals = new FinalOutputs(this._layout);
			List<Task> tasks = new List<Task>();
			for (int i = 0; i < this._layout.EastWestBoardSectionCount; i++)
			{
				for (int j = 0; j < this._layout.NorthSouthBoardSectionCount; j++)
				{
					int east = i;
					int north = j;
					tasks.Add(new Task(delegate()
					{
						this.DoJob(east, north, elementsBlockade, finals, info);
					}));
				}
			}
			new TaskThreadPool(tasks, true);
			return finals;
		}

		/// <summary>
		/// For every cell of the section, asks whether any reachable cell lies strictly within the
		/// blockade radius. Water and land reachability are checked separately, and the search
		/// never leaves the section rectangle.
		/// </summary>
		private void DoJob(int east, int north, float elementsBlockade, FinalOutputs finals, MapEngagementInfo info)
		{
			int xMin;
			int xMax;
			int yMin;
			int yMax;
			this.GetXYLimits(east, north, out xMin, out xMax, out yMin, out yMax);
			for (int i = xMin; i <= xMax; i++)
			{
				int j = yMin;
				while (j <= yMax)
				{
					finals.EngageableFromWater[i, j] = MapEngagementInfo.CheckFor(i, j, elementsBlockade, info.ReachableFromWater, xMin, xMax, yMin, yMax);
					finals.EngageableFromLand[i, j] = MapEngagementInfo.CheckFor(i, j, elementsBlockade, info.ReachableFromLand, xMin, xMax, yMin, yMax);
					j++;
				}
			}
		}

		/// <summary>
		/// Scaled heights indexed [east-west, north-south], shared by reference with the
		/// MapEngagementInfo built in DoTheFloodFills.
		/// </summary>
		public readonly float[,] _terrainHeights;

		private readonly WorldSpecificationBoardLayout _layout;

		private readonly float _elementInMetresEastWest;

		private readonly float _elementInMetresNorthSouth;
	}
}
