/*
 * Finds the vertical correction for an out-of-play force. A positive value lifts a force below the
 * floor, where the floor is the terrain altitude with a minimum of 0. Air forces and dead
 * blueprints are lowered only when above the higher of the floor and maxAltitude. Other forces are
 * snapped down onto the floor.
 */
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public static class ForceFunctions
{
    public static float OutOfPlayForceAltitudeAdjustmentForTerrainAndMaxAltitude(ForceTravelRestrictions restrictions,
        Vector3 currentGameWorldPosition, bool deadBlueprint, float maxAltitude)
    {
        var floorAltitude =
            StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(currentGameWorldPosition);
        // The floor never goes below 0. For example, terrain at -40 gives a floor of 0.
        floorAltitude = Mathf.Max(0f, floorAltitude);
        var y = currentGameWorldPosition.y;
        var adjustment = 0f;
        if (y < floorAltitude)
        {
            // For example, with a floor of 50 and y = 30, the result is +20.
            adjustment = floorAltitude - y;
            return adjustment;
        }

        // The non-short-circuit | evaluates both operands, with the same truth table as ||.
        if (restrictions == ForceTravelRestrictions.Air | deadBlueprint)
        {
            if (y > Mathf.Max(floorAltitude, maxAltitude))
            {
                // For example, with a floor of 50, maxAltitude 400 and y = 500, the result is
                // -100.
                adjustment = Mathf.Max(floorAltitude, maxAltitude) - y;
                return adjustment;
            }
        }
        else if (y > floorAltitude)
        {
            // A force that is neither air nor a dead blueprint is pulled back onto the floor. For
            // example, with a floor of 0 and y = 10, the result is -10.
            adjustment = floorAltitude - y;
            return adjustment;
        }

        return adjustment;
    }

}
