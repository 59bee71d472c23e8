/*
 * Warns through the logger when a tracked position becomes NaN or moves more than the square root
 * of 500, about 22.4 units, between calls; ResetOnManualShift clears the stored position so that a
 * deliberate move is not reported.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Constructs
{
    public class JumpLogger
    {
        private Vector3d _lastPosition = Vector3d.Zero;

        public void LookForJump(Vector3d posNow, string name)
        {
            if (posNow.HasNan())
            {
                AdvLogger.LogWarning(
                    $"'{name}' is at a NaN position |({posNow}). It's last position was {this._lastPosition}.");
            }
            else
            {
                // A zero last position means none is stored yet, so the first call after creation
                // or reset never warns.
                if (Vector3d.Zero != this._lastPosition && (posNow - this._lastPosition).sqrMagnitude > 500.0)
                {
                    AdvLogger.LogWarning(
                        $"Teleported '{name}' from |({this._lastPosition}) to ({posNow})");
                }

                // Only reached for valid positions, so after a NaN the next check compares against
                // the last valid position.
                this._lastPosition = posNow;
            }
        }

        public void ResetOnManualShift()
        {
            this._lastPosition = Vector3d.Zero;
        }
    }
}
