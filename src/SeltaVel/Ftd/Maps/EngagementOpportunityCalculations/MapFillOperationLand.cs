/*
 * Land version of the fill step. It records cells in ReachableFromLand and VisitedLandCalc, and it
 * spreads only into cells with a scaled height above 5, so a cell at exactly 5 stops it.
 */
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class MapFillOperationLand : MapFillOperation
	{
		public MapFillOperationLand(int one, int two) : base(one, two)
		{
		}

		protected override void MarkAsOkay(MapFill castedStack)
		{
			castedStack.Info.ReachableFromLand[this._one, this._two] = true;
		}

		protected override MapFillOperation CreateNew(int onePlus, int twoPlus)
		{
			return new MapFillOperationLand(onePlus, twoPlus);
		}

		protected override bool IsAccessible(MapFill castedStack, int onePlus, int twoPlus)
		{
			return castedStack.Info.TerrainHeights[onePlus, twoPlus] > 5f;
		}

		protected override bool UpdateVisited(MapFill castedStack, int onePlus, int twoPlus)
		{
			// Returns true only the first time a cell is seen, and claims the cell in the same
			// step.
			bool alreadyVisited = castedStack.Info.VisitedLandCalc[onePlus, twoPlus];
			bool result;
			if (!alreadyVisited)
			{
				castedStack.Info.VisitedLandCalc[onePlus, twoPlus] = true;
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}
}
