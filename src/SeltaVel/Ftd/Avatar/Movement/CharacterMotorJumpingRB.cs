/*
 * Jump tuning and per-jump runtime state; lastButtonDownTime uses -100 to mean no pending press,
 * and jumpDir holds the direction of the current jump.
 */
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
    [Serializable]
    public class CharacterMotorJumpingRB
    {
        public float perpAmount;

        [NonSerialized]
        public bool jumping;

        [NonSerialized]
        public bool holdingJumpButton;

        [NonSerialized]
        public float lastStartTime;

        public float baseHeight = 1f;

        public float extraHeight = 4.1f;

        public float steepPerpAmount = 0.5f;

        [NonSerialized]
        public float lastButtonDownTime = -100f;

        [NonSerialized]
        public Vector3 jumpDir = Vector3.up;
    }
}
