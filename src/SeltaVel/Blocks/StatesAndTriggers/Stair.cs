/*
 * Shifts an avatar up a stair block when it moves along the block's forward direction (dot above
 * 0.4) within 0.65 of its surface and the cell above is empty, dead or ignoring collisions. The
 * shift is half a cell up plus 0.2 forward; otherwise it is zero.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Blocks.StatesAndTriggers
{
    public class Stair : Block
    {
        public override Vector3 GetVehicleSpaceShiftForAvatarMovement(Vector3 avatarMoveDirection, float distanceFromSurfaceOfBlock)
        {
            if (Vector3.Dot(GameWorldForwards, avatarMoveDirection) > 0.4f)
            {
                if (distanceFromSurfaceOfBlock < 0.65f)
                {
                    if (GetConstructableOrSubConstructable().AllBasicsRestricted.IsLocalPositionEmptyOrDeadOrIgnoringCollisions(LocalPosition + LocalUp))
                    {
                        return (Vector3)LocalUp * 0.5f + (Vector3)LocalForward * 0.2f;
                    }
                }
            }

            return Vector3.zero;
        }
    }
}
