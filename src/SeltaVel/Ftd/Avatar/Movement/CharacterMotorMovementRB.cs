/*
 * Holds movement speed limits and a velocity, and converts a direction into the greatest speed
 * allowed along it.
 */
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
    [Serializable]
    public class CharacterMotorMovementRB
    {
        /// <summary>
        /// Scales z by the ratio of forward speed (or backward speed when z ≤ 0) to sideways speed,
        /// tracing an ellipse. Example: forward 10 and sideways 5 give a ratio of 2; v (1,0,1)
        /// normalises as (1,0,0.5) to (0.894,0,0.447), re-stretches to length 1.265, and times 5
        /// gives 6.32. A zero vector returns 0.
        /// </summary>
        public float MaxSpeedInDirection(Vector3 v)
        {
            if (v == Vector3.zero)
            {
                return 0f;
            }

            float speedRatio;
            if (v.z > 0f)
            {
                speedRatio = this.maxForwardSpeed;
            }
            else
            {
                speedRatio = this.maxBackwardsSpeed;
            }
            speedRatio /= this.maxSidewaysSpeed;
            Vector3 direction = new Vector3(v.x, 0f, v.z / speedRatio).normalized;
            float magnitude = new Vector3(direction.x, 0f, direction.z * speedRatio).magnitude;
            return magnitude * this.maxSidewaysSpeed;
        }

        public Vector3 velocity;

        public float maxForwardSpeed = 10f;

        public float maxSidewaysSpeed = 10f;

        public float maxBackwardsSpeed = 10f;

        public float maxFallSpeed = 20f;
    }
}
