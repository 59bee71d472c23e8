/*
 * Implements IFinalOutputs by answering true for every position, from water and from land alike.
 */
using SeltaVel.Core.Types;
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public class MockFinalOutputs : IFinalOutputs
	{
		public bool IsUniversalPositionEngageableFromWater(Vector3d universalPosition)
		{
			return true;
		}

		public bool IsUniversalPositionEngageableFromLand(Vector3d universalPosition)
		{
			return true;
		}
	}
}
