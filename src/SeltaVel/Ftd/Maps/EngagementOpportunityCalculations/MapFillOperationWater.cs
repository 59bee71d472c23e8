/*
 * Water version of the fill step. It records cells in ReachableFromWater and VisitedWaterCalc, and
 * it spreads only into cells with a scaled height below -5. Heights from -5 to 5 block both the
 * water and the land fill.
 */
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class MapFillOperationWater : MapFillOperation
	{
		public MapFillOperationWater(int one, int two) : base(one, two)
		{
		}

		protected override bool IsAccessible(MapFill castedStack, int onePlus, int twoPlus)
		{
			return castedStack.Info.TerrainHeights[onePlus, twoPlus] < -5f;
		}

		protected override bool UpdateVisited(MapFill castedStack, int onePlus, int twoPlus)
		{
			bool alreadyVisited = castedStack.Info.VisitedWaterCalc[onePlus, twoPlus];
			bool result;
			if (!alreadyVisited)
			{
				castedStack.Info.VisitedWaterCalc[onePlus, twoPlus] = true;
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// The cell being run is marked reached without a height test, so a seed on dry ground is
		/// still recorded.
		/// </summary>
		protected override void MarkAsOkay(MapFill castedStack)
		{
			castedStack.Info.ReachableFromWater[this._one, this._two] = true;
		}

		protected override MapFillOperation CreateNew(int onePlus, int twoPlus)
		{
			return new MapFillOperationWater(onePlus, twoPlus);
		}
	}
}
