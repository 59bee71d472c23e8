/*
 * Reduces a wheel to a key: its local right axis encoded by a dot product with (1,2,3), plus its
 * position along that axis.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Blocks.Wheels
{
    public struct WheelRotationAndPosition
    {
        public int planeRotation;
        public int planePosition;
        public WheelRotationAndPosition(IWheel wheel)
        {
            Vector3i direction = (Vector3i)(wheel.LocalRotation * Vector3.right);
            planeRotation = Vector3i.Dot(direction, new Vector3i(1, 2, 3));
            planePosition = Vector3i.Dot(direction, wheel.LocalPosition);
        }
    }
}
