/*
 * Draws three green wire circles of the given radius around a block, one in each perpendicular
 * local plane, as debug lines in world space. Each loop walks angles in 10-degree steps up to 360
 * inclusive, so the last segment closes the circle. It converts each local point to global
 * coordinates and draws a segment from the previous point.
 */
using SeltaVel.Core.Drawing;
using UnityEngine;

public static class DrawingHelper
{
    public static void DrawCardoidAroundBlock(Block block, float radius)
    {
        Color col = Color.green;
        Vector3 position = Vector3.zero;
        // A zero previous position marks the first point, so no segment is drawn until a second
        // point exists; the 37 points give 36 segments.
        for (int angle = 0; angle < 360 + 10; angle += 10)
        {
            // Yawing the forward vector sweeps the local XZ plane.
            Vector3 localPosition = block.LocalPosition - (Quaternion.Euler(0, angle, 0) * Vector3.forward * radius);
            Vector3 globalPosition = block.MainConstruct.AllBasicsRestricted.LocalToGlobal(localPosition);
            if (position != Vector3.zero)
            {
                VectorLines.i.Current.Line(
                    position,
                    globalPosition,
                    col,
                    3);
            }
            position = globalPosition;
        }

        // The reset keeps the second circle from joining to the end of the first.
        position = Vector3.zero;
        for (int angle = 0; angle < 360 + 10; angle += 10)
        {
            Vector3 localPosition = block.LocalPosition - (Quaternion.Euler(angle, 0, 0) * Vector3.forward * radius);
            Vector3 globalPosition = block.MainConstruct.AllBasicsRestricted.LocalToGlobal(localPosition);
            if (position != Vector3.zero)
            {
                VectorLines.i.Current.Line(
                    position,
                    globalPosition,
                    col,
                    3);
            }
            position = globalPosition;
        }
        position = Vector3.zero;
        for (int angle = 0; angle < 360 + 10; angle += 10)
        {
            // Pitching and then yawing 90 degrees sweeps the local XY plane, completing the set
            // after the XZ and YZ circles.
            Vector3 localPosition = block.LocalPosition - (Quaternion.Euler(angle, 90, 0) * Vector3.forward * radius);
            Vector3 globalPosition = block.MainConstruct.AllBasicsRestricted.LocalToGlobal(localPosition);
            if (position != Vector3.zero)
            {
                VectorLines.i.Current.Line(
                    position,
                    globalPosition,
                    col,
                    3);
            }
            position = globalPosition;
        }
    }
}
