/*
 * Answers terrain questions at a double-precision universal position: surface altitude, ocean
 * depth and land height above water.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public interface IAltitudeProbe
    {
        float AltitudeOfSurface(Vector3d universalPosition);

        float DepthOfOcean(Vector3d universalPosition);

        float HeightOfLandAboveWater(Vector3d universalPosition);
    }
}
