/*
 * Shifts an avatar up a ladder block when it moves mostly along the block's forward direction (dot
 * above 0.4) within 0.65 of its surface. The shift is one cell along local up, flipped when the
 * block is upside down in the world.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Blocks.StatesAndTriggers
{
    public class Ladder : Block
    {
        public override Vector3 GetVehicleSpaceShiftForAvatarMovement(Vector3 avatarMoveDirection, float distanceFromSurfaceOfBlock)
        {
            if (Vector3.Dot(GameWorldForwards, avatarMoveDirection) > 0.4f)
            {
                if (distanceFromSurfaceOfBlock < 0.65f)
                {
                    var dir = LocalUp;
                    if(GameWorldUp.y < 0f) //if upside down
                    {
                        dir = -dir;
                    }

                    var block = GetConstructableOrSubConstructable().AllBasicsRestricted.GetAliveBlockViaLocalPosition(LocalPosition + dir);
                    // A block above with the same component RuntimeId, such as another ladder,
                    // counts as clear. When block is null, the left side is already true, so
                    // IgnoreOverlapCheck is not called.
                    if (!(block != null && block.item.ComponentId.RuntimeId != item.ComponentId.RuntimeId && block.IsAlive) || block.IgnoreOverlapCheck())
                    {
                        // The cell above and one step behind the ladder must also be free, because
                        // the avatar lands there.
                        if (GetConstructableOrSubConstructable().AllBasicsRestricted.IsLocalPositionEmptyOrDeadOrIgnoringCollisions(LocalPosition + dir - LocalForward))
                        {
                            return (Vector3)dir  * 1f;
                        }
                    }
                }
            }
            return Vector3.zero;
        }
    }
}
