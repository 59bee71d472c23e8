using SeltaVel.Ftd.Terrain;
using UnityEngine;

public static class ForceFunctions
{
    /// <summary>
    /// Returns the vertical offset needed to move an out-of-play force. A positive value lifts it
    /// out of the terrain, a negative value lowers it, and 0 leaves it.
    /// </summary>
    public static float OutOfPlayForceAltitudeAdjustmentForTerrainAndMaxAltitude(ForceTravelRestrictions restrictions,
        Vector3 currentGameWorldPosition, bool deadBlueprint, float maxAltitude)
    {
        var num =
            StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(currentGameWorldPosition);
        // Terrain below sea level is clamped to 0, so forces are never placed below the water
        // surface.
        num = Mathf.Max(0f, num);
        var y = currentGameWorldPosition.y;
        var num2 = 0f;
        if (y < num)
        {
            num2 = num - y;
            return num2;
        }

        // Air forces and dead blueprints may hover up to the higher of terrain and maxAltitude.
        // For example, terrain 50, ceiling 300 and y 400 gives -100.
        if (restrictions == ForceTravelRestrictions.Air | deadBlueprint)
        {
            if (y > Mathf.Max(num, maxAltitude))
            {
                num2 = Mathf.Max(num, maxAltitude) - y;
                return num2;
            }
        }
        else if (y > num)
        {
            num2 = num - y;
            return num2;
        }

        return num2;
    }

}
