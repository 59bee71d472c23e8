/*
 * Answers whether a universal position can be engaged from water or from land.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
    public interface IFinalOutputs
    {
        bool IsUniversalPositionEngageableFromWater(Vector3d universalPosition);

        bool IsUniversalPositionEngageableFromLand(Vector3d universalPosition);
    }
}
