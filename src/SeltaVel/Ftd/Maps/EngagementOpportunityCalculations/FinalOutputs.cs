/*
 * Holds the per-cell engagement results and answers queries for world positions. A universal
 * position is converted to a grid cell using the same element sizes that EngagementCalculations
 * uses. The grids are filled by EngagementCalculations.DetermineEngagementOpportunity.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.FromTheDepths.Planets.Map;
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class FinalOutputs : IFinalOutputs
	{
		public FinalOutputs(WorldSpecificationBoardLayout layout)
		{
			this._elementInMetresEastWest = layout.EastWestSize / (float)MapConstants.MapDimensionUsedEastWest;
			this._elementInMetresNorthSouth = layout.NorthSouthSize / (float)MapConstants.MapDimensionUsedNorthSouth;
		}

		public bool IsUniversalPositionEngageableFromWater(Vector3d universalPosition)
		{
			int y;
			int x;
			this.UniversalPositionToMapElement(universalPosition, out y, out x);
			return this.EngageableFromWater[x, y];
		}

		public bool IsUniversalPositionEngageableFromLand(Vector3d universalPosition)
		{
			int y;
			int x;
			this.UniversalPositionToMapElement(universalPosition, out y, out x);
			return this.EngageableFromLand[x, y];
		}

		/// <summary>
		/// Divides by the element size and adds half the height-map resolution, so the universal
		/// origin falls on the grid centre. Example: a resolution of 1025 gives an offset of 512 by
		/// integer division, and x = -1000 with 10 m elements gives cell 412. Positions off the
		/// grid make the array lookups throw.
		/// </summary>
		private void UniversalPositionToMapElement(Vector3d universalPosition, out int elementNorth, out int elementEast)
		{
			elementEast = Rounding.DoubleToInt(universalPosition.x / (double)this._elementInMetresEastWest + (double)(MapConstants.HeightMapResolution / 2));
			elementNorth = Rounding.DoubleToInt(universalPosition.z / (double)this._elementInMetresNorthSouth + (double)(MapConstants.HeightMapResolution / 2));
		}

		/// <summary>
		/// Indexed [east element, north element], the order the lookups above use.
		/// </summary>
		public bool[,] EngageableFromWater = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		public bool[,] EngageableFromLand = new bool[MapConstants.HeightMapResolution, MapConstants.HeightMapResolution];

		private readonly float _elementInMetresEastWest;

		private readonly float _elementInMetresNorthSouth;
	}
}
