/*
 * Shared colors and widths for lines drawn on the map. One helper makes a color pulse over time.
 */
using UnityEngine;

public static class LineColors
{
    public static Color DeadBlueprintForce(Color color)
    {
        // Sin gives -1 to 1, so alpha swings between 0.5 and 1.0 around 0.75. A full cycle takes
        // 2π/10, about 0.63 seconds.
        color.a = 0.75f + Mathf.Sin(Time.time * 10f) / 4f;
        return color;
    }

    /// <summary>
    /// Multiplying a Color scales alpha as well, giving (0, 0, 0.8, 0.8).
    /// </summary>
    public static Color ForceInFleetOfSelectedForce = Color.blue * 0.8f;

    public static float ForceInFleetOfSelectedForceWidth = 1.5f;

    public static Color ForceMovementLine = Color.cyan;

    public static float ForceMovementLineWidth = 3f;

    public static Color FleetMovementLine = Color.cyan;

    public static float FleetMovementLineWidth = 3f;

    public static float DeadBlueprintForceWidth = 1f;

    public static Color SelectedForce = new Color(0f, 1f, 0f, 1f);

    public static float SelectedForceWidth = 3f;

    public static Color FlagshipForce = Color.black;

    public static float FlagshipForceWidth = 3f;

    public static float SelectedFlagshipWidth = 10f;

    public static Color EnemyForce = Color.red;

    public static Color NeutralForce = Color.blue;

    public static Color EveryPlayerForce = new Color(0f, 1f, 0f, 0.5f);
}
