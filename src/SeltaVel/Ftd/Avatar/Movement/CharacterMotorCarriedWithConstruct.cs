/*
 * Moves a rigidbody avatar each tick in one of two modes: free movement driven by physics forces,
 * or being carried by a construct. When carried, the avatar is parented to the construct, made
 * kinematic and stepped by hand in the construct's frame. Run first casts downward to set
 * grounding, and that cast decides whether to latch onto the construct beneath, follow a moving
 * platform or stay free. Switching modes carries the vertical speed across between the rigidbody
 * and the carried state, and both modes share the jumping logic. One GridCasting instance is
 * reused by every cast, and each result is released with FinishedWithForNow before the next setup.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Units;
using SeltaVel.Ftd.Terrain;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
    public class CharacterMotorCarriedWithConstruct : MotorAbstract
    {
        /// <summary>
        /// Recomputed by RaycastForGrounding every tick and cleared by ApplyJumping when a jump
        /// starts; lastGrounded keeps the previous tick's value so that a landing can be detected.
        /// </summary>
        public bool grounded = true;
        public bool lastGrounded = true;
        /// <summary>
        /// Stays zero when the grounding cast hits nothing, which makes TooSteep report true for
        /// that tick.
        /// </summary>
        public Vector3 groundNormal = Vector3.zero;
        public CharacterMotorJumpingRB jumping = new CharacterMotorJumpingRB();

        private GridCasting _ourCaster = new GridCasting();

        public CharacterMotorCarryingConstruct CarryingConstruct = new CharacterMotorCarryingConstruct();

        public CharacterMotorMovingPlatformRB movingPlatform = new CharacterMotorMovingPlatformRB();

        /// <summary>
        /// Length of the grounding cast, measured from the capsule reference along the avatar's
        /// down axis.
        /// </summary>
        public float raycastForGroundingDistance = 0.35f;



        /// <summary>
        /// Tries the current platform first, then the cached last platform hit, then the closest
        /// construct whose bounds hold the capsule reference; returns null if none of these
        /// applies.
        /// </summary>
        public override MainConstruct GetConstructAssociatedWith()
        {
            if (movingPlatform.platform != null)
            {
                return movingPlatform.platform.GetComponent<AllConstructGameObject>().AllConstruct.Main;
            }
            else if (movingPlatform.lastPlatformHitCache != null)
            {
                return movingPlatform.lastPlatformHitCache.GetComponent<AllConstructGameObject>().AllConstruct.Main;
            }
            else if (StaticConstructablesManager.FindClosestConstructableInBounds(GetCapsuleReference(0f), null) != null)
            {
                return StaticConstructablesManager.FindClosestConstructableInBounds(GetCapsuleReference(0f), null);
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// Only the carrying construct counts as latched; standing on a moving platform does not.
        /// </summary>
        public override MainConstruct GetConstructLatchedTo()
        {
            if (CarryingConstruct.CarryingConstruct != null)
            {
                return CarryingConstruct.CarryingConstruct.Main;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Does nothing while latching is disabled; passes true so the latch is made at any tilt,
        /// and clears platform tracking so that only the carried path moves the avatar.
        /// </summary>
        public override void LatchToThisConstruct(MainConstruct C)
        {
            if (latchToConstruct)
            {
                CarryingConstruct.ConstructBeneathUs(C, true);
                movingPlatform.NoPlatformFound();
            }
        }

        /// <summary>
        /// NoConstructBeneathUs reads PlayerTransform for its bounds test, so it must be set here
        /// before the first Run.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            CarryingConstruct.PlayerTransform = T;
        }

        /// <summary>
        /// The grounding cast must run before the mode is chosen, because it is what latches onto
        /// or releases the carrying construct. Without a rigidbody, the tick is skipped entirely.
        /// </summary>
        public override void Run()
        {
            if (RB == null)
            {
                RB = gameObject.GetComponent<Rigidbody>();
            }
            if (RB == null)
            {
                return;
            }
            RaycastForGrounding();
            if (!latchToConstruct)
            {
                CarryingConstruct.Remove();
            }
            if (CarryingConstruct.IsBeingCarried)
            {
                Run_InVehicle();
            }
            else
            {
                Run_OutOfVehicle();
            }
        }

        private void RaycastForGrounding()
        {
            // These are reset before the cast so that a miss leaves the avatar ungrounded with a
            // zero normal.
            grounded = false;
            groundNormal = Vector3.zero;
            _ourCaster.Setup(GetCapsuleReference(), -T.up, raycastForGroundingDistance);
            GridCastReturn result = _ourCaster.GridCastAllConstructables();
            // The same cast result is passed through the terrain and balloon checks before it is
            // read.
            TerrainCast.CheckPath(result);
            ObjectCasting.Balloons(result);
            // Within 1 unit of terrain the avatar is never carried and no platform is tracked, but
            // any hit still grounds it; the result is released before the early return.
            if (StaticTerrainAltitude.HeightAboveTerrain(GetCapsuleReference()) < 1f)
            {
                CarryingConstruct.Remove();
                movingPlatform.NonRigidbodyTargetHit();
                if (result.HitSomething)
                {
                    groundNormal = result.FirstHit.GlobalNormal;
                    grounded = true;
                }
                result.FinishedWithForNow();
                return;
            }
            if (result.HitSomething)
            {
                groundNormal = result.FirstHit.GlobalNormal;
                grounded = true;
                // A block hit on a subconstruct, or any block hit while latching is off, is
                // tracked as a moving platform using the hit transform, hit point and ray length;
                // otherwise a latch onto the hit construct is attempted.
                if (result.FirstHit.HitSource == HitSource.Block)
                {
                    if (result.FirstHit.BlockHit.IsOnSubConstructable || !latchToConstruct)
                    {
                        CarryingConstruct.Remove();
                        movingPlatform.SetHitPlatform(result.FirstHit.BlockHit.GetConstructableOrSubConstructable().myTransform, result.FirstHit.InPointGlobal, result.FirstHit.TotalLengthOfRay);
                    }
                    else
                    {
                        // True only for a fresh latch; ConstructBeneathUs has just zeroed the
                        // vertical speed, and the swap then replaces it with the current speed
                        // measured in the construct's frame.
                        if (CarryingConstruct.ConstructBeneathUs((AllConstruct)result.FirstHit.ConstructInvolved, false))
                        {
                            SwappedFromFreeMoveToCarrying();
                        }
                        movingPlatform.NonRigidbodyTargetHit();
                    }
                }
                else
                {
                    // A hit on something that is not a block releases the latch only if the
                    // construct is gone or the avatar has left its bounds; physics is then
                    // restored.
                    if (CarryingConstruct.NoConstructBeneathUs())
                    {
                        SwappedFromCarryingToFreeMove();
                    }
                    movingPlatform.NonRigidbodyTargetHit();
                }
            }
            else
            {
                if (CarryingConstruct.NoConstructBeneathUs())
                {
                    SwappedFromCarryingToFreeMove();
                }

                // With nothing below, platform tracking is cleared unless swimming, in which case
                // the platform is handled like a non-rigidbody hit.
                if (!swimming)
                    movingPlatform.NoPlatformFound();
                else
                    movingPlatform.NonRigidbodyTargetHit();
            }
            result.FinishedWithForNow();
        }

        public override bool IsLatchedCurrently()
        {
            return CarryingConstruct.IsBeingCarried;
        }

        /// <summary>
        /// Horizontal velocity is dropped; only the speed that was kept along the platform's up
        /// axis is reapplied, along world up. For example, a value of 3 gives a world velocity of
        /// (0, 3, 0).
        /// </summary>
        private void SwappedFromCarryingToFreeMove()
        {
            if (RB != null)
            {
                RB.isKinematic = false;
                RB.velocity = new Vector3(0f, CarryingConstruct.verticalVelocityInPlatform, 0f);
            }
            movement.velocity = new Vector3(0f, CarryingConstruct.verticalVelocityInPlatform, 0f);
        }

        /// <summary>
        /// Measures the current velocity in the construct's frame and keeps its up component, using
        /// the rigidbody velocity when there is one and movement.velocity otherwise.
        /// </summary>
        private void SwappedFromFreeMoveToCarrying()
        {
            if (RB != null)
            {
                CarryingConstruct.verticalVelocityInPlatform = CarryingConstruct.CarryingConstruct.myTransform.InverseTransformDirection(RB.velocity).y;
                return;
            }
            CarryingConstruct.verticalVelocityInPlatform = CarryingConstruct.CarryingConstruct.myTransform.InverseTransformDirection(movement.velocity).y;
        }

        public override void RemoveMovingPlatform()
        {
            if (CarryingConstruct.IsBeingCarried)
            {
                CarryingConstruct.Remove();
                SwappedFromCarryingToFreeMove();
            }
            movingPlatform.NoPlatformFound();
        }

        /// <summary>
        /// Undoes everything Run_InVehicle set up: the capsule is enabled, the avatar is unparented
        /// and made dynamic, and movement.velocity is mirrored from the rigidbody before inputs are
        /// applied.
        /// </summary>
        private void Run_OutOfVehicle()
        {
            Capsule.enabled = true;
            T.parent = null;
            RB.isKinematic = false;
            movement.velocity = RB.velocity;
            if (swimming)
            {
                // Drag grows with speed (0.05 at 5 units/s). Holding jump pushes up at 10 units/s²
                // per unit of mass; otherwise the avatar sinks at 1.
                RB.drag = RB.velocity.magnitude * 0.01f;
                if (inputJump)
                {
                    RB.AddForce(Vector3.up * 10f * RB.mass);
                }
                else
                {
                    RB.AddForce(-Vector3.up * 1f * RB.mass);
                }
            }
            else
            {
                StaticPhysics.ApplyGravity(RB);
                // Speed-scaled drag weighted by the altitude gravity factor, plus 0.01 for each
                // unit of upward speed; at 10 units/s horizontally with a factor of 1, drag is
                // about 0.01.
                RB.drag = RB.velocity.magnitude * 0.001f * (0.001f + StaticPhysics.GetGravityFactorForAltitde(RB.position.y)) + Mathf.Max(0f, RB.velocity.y) * 0.01f;
                if (inputDown)
                {
                    RB.AddForce(-Vector3.up * 3f * RB.mass);
                }
                else if (inputJump)
                {
                    RB.AddForce(Vector3.up * 3f * RB.mass);
                }
            }
            Vector3 velocity = movement.velocity;
            Vector3 velocityChange = ApplyInputVelocityChange(velocity);
            velocityChange = ApplyJumping(velocityChange);
            // The avatar turns with the platform, following only the yaw part of its rotation, and
            // only while grounded on it.
            if (MoveWithPlatform())
            {
                Quaternion platformRotationChange = movingPlatform.GetPlatformRotationChange();
                float y = platformRotationChange.eulerAngles.y;
                if (y != 0f)
                {
                    T.Rotate(0f, y, 0f);
                }
            }
            Move(velocityChange);
            // A landing ends the jump, but not within 0.1 s of its start, so the takeoff ticks do
            // not cancel it.
            if (grounded && !lastGrounded && Time.time - jumping.lastStartTime > 0.1f)
            {
                jumping.jumping = false;
            }
            lastGrounded = grounded;
            CheckStuck();
        }

        /// <summary>
        /// Target velocity is the desired horizontal velocity plus the platform frame's velocity at
        /// the avatar, and the result is the difference from the actual velocity. The y component
        /// is zeroed so that gravity and jumping are left alone. Example: desired (5,0,0), platform
        /// (2,0,0) and actual (6,-1,0) give (1,0,0).
        /// </summary>
        private Vector3 ApplyInputVelocityChange(Vector3 actualVelocity)
        {
            Vector3 targetVelocity = GetDesiredHorizontalVelocityInWorld();
            targetVelocity += movingPlatform.GetVelocityOfOurLocalFrame(T.position);
            Vector3 result = targetVelocity - actualVelocity;
            result.y = 0f;
            return result;
        }

        private bool MoveWithPlatform()
        {
            return grounded && movingPlatform.OnPlatform();
        }

        private void Move(Vector3 velocityRequest)
        {
            if (velocityRequest != Vector3.zero)
            {
                RB.AddForce(velocityRequest, ForceMode.VelocityChange);
            }
        }

        /// <summary>
        /// While unparented, casts down from the top of the capsule over height minus radius and
        /// lifts the avatar 0.1 per tick while any construct is hit. Separately, if the capsule
        /// reference is more than 10 below terrain altitude, only y is reset to altitude + 10.
        /// Example: altitude 50 and reference y 38 put the avatar at y 60.
        /// </summary>
        private void CheckStuck()
        {
            if (T.parent == null)
            {
                Vector3 normalised = T.position + T.up * (Capsule.center.y + Capsule.height * 0.5f);
                float dist = Capsule.height - Capsule.radius;
                Vector3 forward = -T.up;
                _ourCaster.Setup(normalised, forward, dist);
                GridCastReturn result = _ourCaster.GridCastAllConstructables();
                if (result.HitSomething)
                {
                    T.position += Vector3.up * 0.1f;
                }
                result.FinishedWithForNow();
            }
            Vector3 capsuleReference = GetCapsuleReference();
            float alt = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(GetCapsuleReference());
            if (capsuleReference.y < alt - 10f)
            {
                T.position = T.position - new Vector3(0f, T.position.y, 0f) + new Vector3(0f, alt + 10f, 0f);
            }
        }

        /// <summary>
        /// A lastButtonDownTime of -100 means no pending press, and a press is timestamped once
        /// until release. A press up to 0.2 s before being grounded still starts a jump. While
        /// airborne with the button held, jumpDir is added at 10 per second until extraHeight /
        /// CalculateJumpVerticalSpeed(baseHeight) seconds after the start.
        /// </summary>
        private Vector3 ApplyJumping(Vector3 velocity)
        {
            if (!inputJump)
            {
                jumping.holdingJumpButton = false;
                jumping.lastButtonDownTime = -100f;
            }
            if (inputJump && jumping.lastButtonDownTime < 0f)
            {
                jumping.lastButtonDownTime = Time.time;
            }
            if (!grounded)
            {
                if (jumping.jumping && jumping.holdingJumpButton && Time.time < jumping.lastStartTime + jumping.extraHeight / CalculateJumpVerticalSpeed(jumping.baseHeight))
                {
                    velocity += jumping.jumpDir * 10f * Time.deltaTime;
                }
                // Vertical speed is clamped to ±maxFallSpeed only while airborne.
                velocity.y = Mathf.Clamp(velocity.y, -movement.maxFallSpeed, movement.maxFallSpeed);
            }
            if (grounded)
            {
                if (Time.time - jumping.lastButtonDownTime < 0.2f)
                {
                    grounded = false;
                    jumping.jumping = true;
                    jumping.lastStartTime = Time.time;
                    jumping.lastButtonDownTime = -100f;
                    jumping.holdingJumpButton = true;
                    // When carried, the velocity is platform-local, so the jump goes straight up
                    // the construct's axis. On ground, the direction is blended toward the ground
                    // normal, by steepPerpAmount on steep ground and by perpAmount otherwise.
                    if (CarryingConstruct.IsBeingCarried)
                    {
                        jumping.jumpDir = Vector3.up;
                    }
                    else if (TooSteep())
                    {
                        jumping.jumpDir = Vector3.Slerp(Vector3.up, groundNormal, jumping.steepPerpAmount);
                    }
                    else
                    {
                        jumping.jumpDir = Vector3.Slerp(Vector3.up, groundNormal, jumping.perpAmount);
                    }
                    // Vertical speed is cleared first so that a jump always starts at the same
                    // speed, whatever the previous fall.
                    velocity.y = 0f;
                    velocity += jumping.jumpDir * CalculateJumpVerticalSpeed(jumping.baseHeight);
                }
                else
                {
                    jumping.holdingJumpButton = false;
                }
            }
            return velocity;
        }

        /// <summary>
        /// The threshold is cos 45° ≈ 0.707, so slopes of 45° or more count as too steep, and so
        /// does a zero normal.
        /// </summary>
        public bool TooSteep()
        {
            return groundNormal.y <= Mathf.Cos(0.7853982f);
        }

        /// <summary>
        /// The capsule is switched off and the avatar is parented and kinematic, stood upright in
        /// the main construct's frame. Input is converted into the carrying construct's local axes.
        /// Vertical speed then goes through jumping, gravity, swimming lift and damping before the
        /// collision-limited move returns its final value.
        /// </summary>
        private void Run_InVehicle()
        {
            Capsule.enabled = false;
            T.parent = CarryingConstruct.CarryingConstruct.myTransform;
            RB.isKinematic = true;
            Aux.StandVerticalInsideTransform(T, CarryingConstruct.MainCarryingConstruct.myTransform);
            Vector3 desiredHorizontalVelocityInWorld = GetDesiredHorizontalVelocityInWorld();
            Vector3 localDesiredVelocity = CarryingConstruct.CarryingConstruct.myTransform.InverseTransformDirection(desiredHorizontalVelocityInWorld);
            CarryingConstruct.verticalVelocityInPlatform = ApplyJumping(new Vector3(0f, CarryingConstruct.verticalVelocityInPlatform, 0f)).y;
            CarryingConstruct.verticalVelocityInPlatform -= GravityAtAltitude * Time.deltaTime;
            // Added to the gravity already removed, holding jump gives a net +1 gravity upward
            // while swimming, and otherwise a net -0.5 gravity.
            if (swimming)
            {
                if (inputJump)
                {
                    CarryingConstruct.verticalVelocityInPlatform += 2f * GravityAtAltitude * Time.deltaTime;
                }
                else
                {
                    CarryingConstruct.verticalVelocityInPlatform += 0.5f * GravityAtAltitude * Time.deltaTime;
                }
            }
            // Per-second damping of 0.5 when swimming and 0.2 otherwise; at dt 0.02, the speed is
            // multiplied by 0.99 or 0.996.
            if (swimming)
            {
                CarryingConstruct.verticalVelocityInPlatform *= 1f - 0.5f * Time.deltaTime;
            }
            else
            {
                CarryingConstruct.verticalVelocityInPlatform *= 1f - 0.2f * Time.deltaTime;
            }
            CarryingConstruct.verticalVelocityInPlatform = MoveInVehicle(localDesiredVelocity, CarryingConstruct.verticalVelocityInPlatform);
            if (grounded && !lastGrounded && Time.time - jumping.lastStartTime > 0.1f)
            {
                jumping.jumping = false;
            }
            lastGrounded = grounded;
        }

        /// <summary>
        /// Measures clearance from the avatar along the construct's positive axes (max) and
        /// negative axes (min), and how far it must rise to escape a solid block. It turns the
        /// platform-local velocity into a step and limits each axis. Example: a desired speed of 5
        /// with maxForwardSpeed 10 and dt 0.02 gives 5 × 0.02 × 10 × 0.12 = 0.12 units.
        /// </summary>
        private float MoveInVehicle(Vector3 desiredVelocity, float gravityVelocity)
        {
            // castOffset enters the floor and ceiling margins with opposite signs, matching the
            // shifted origin used for the clearance casts.
            float castOffset = 0.15f;
            AllConstruct carryingConstruct = CarryingConstruct.CarryingConstruct;
            Vector3 capsuleReference = GetCapsuleReference(castOffset);
            Vector3 unshiftedCapsuleReference = GetCapsuleReference();

            float margin = 0.5f;
            float floorMargin = 0.3f + castOffset;
            float ceilingMargin = 1.5f - castOffset;
            Vector3 maxDistancesCache = new Vector3(DistanceToObstacle(CarryingConstruct.PlatformRight, margin, true, capsuleReference, unshiftedCapsuleReference, carryingConstruct), DistanceToObstacle(CarryingConstruct.PlatformUp, ceilingMargin, false, capsuleReference, unshiftedCapsuleReference, carryingConstruct), DistanceToObstacle(CarryingConstruct.PlatformForward, margin, true, capsuleReference, unshiftedCapsuleReference, carryingConstruct));
            Vector3 minDistancesCache = new Vector3(DistanceToObstacle(-CarryingConstruct.PlatformRight, margin, true, capsuleReference, unshiftedCapsuleReference, carryingConstruct), DistanceToObstacle(-CarryingConstruct.PlatformUp, floorMargin, false, capsuleReference, unshiftedCapsuleReference, carryingConstruct), DistanceToObstacle(-CarryingConstruct.PlatformForward, margin, true, capsuleReference, unshiftedCapsuleReference, carryingConstruct));
            Vector3 escape = new Vector3(0f, DistanceToEscape(unshiftedCapsuleReference, CarryingConstruct.PlatformUp, carryingConstruct), 0f);
            Vector3 step = (desiredVelocity + new Vector3(0f, gravityVelocity, 0f)) * Time.deltaTime * movement.maxForwardSpeed * 0.12f;
            // Only y is set, so this returns escape unchanged.
            escape = SelectShortestNonZero(escape);
            Vector3 blockShift = Vector3.zero;
            Vector3 horizontalStep = step;
            horizontalStep.y = 0f;
            // Casts 2 units along the horizontal step from just above the reference. A block hit
            // can give a vehicle-space shift, and when the block belongs to another construct,
            // that shift is converted through world space into the carrying construct's local
            // frame.
            if (horizontalStep != Vector3.zero)
            {
                _ourCaster.Setup(unshiftedCapsuleReference + base.transform.up * 0.1f, CarryingConstruct.CarryingConstruct.myTransform.TransformDirection(horizontalStep).normalized, 2f);
                GridCastReturn result = _ourCaster.GridCastOneConstructables(carryingConstruct);
                if (result.HitSomething && result.FirstHit.HitSource == HitSource.Block)
                {
                    IAllConstructBlock constructInvolved = result.FirstHit.ConstructInvolved;
                    blockShift = result.FirstHit.BlockHit.GetVehicleSpaceShiftForAvatarMovement(CarryingConstruct.CarryingConstruct.myTransform.TransformDirection(horizontalStep).normalized, result.FirstHit.TotalLengthOfRay);
                    if (constructInvolved != carryingConstruct)
                    {
                        blockShift = carryingConstruct.SafeGlobalDirectionToLocalDirection(constructInvolved.SafeLocalDirectionToGlobalDirection(blockShift));
                    }
                }
                result.FinishedWithForNow();
            }
            // Each axis is limited independently, and a nonzero escape on an axis overrides the
            // requested step on it.
            step = LimitMovement(0, maxDistancesCache, minDistancesCache, step, escape);
            step = LimitMovement(1, maxDistancesCache, minDistancesCache, step, escape);
            step = LimitMovement(2, maxDistancesCache, minDistancesCache, step, escape);
            T.localPosition += step + blockShift;
            // Vertical speed is zeroed when it heads into a floor or ceiling that is less than
            // 0.001 away; the returned value becomes the stored vertical speed.
            if (minDistancesCache.y <= 0.001f && gravityVelocity < 0f)
            {
                gravityVelocity = 0f;
            }
            else if (maxDistancesCache.y <= 0.001f && gravityVelocity > 0f)
            {
                gravityVelocity = 0f;
            }
            return gravityVelocity;
        }

        /// <summary>
        /// Zero magnitudes are treated as infinite, and any component larger than another is
        /// zeroed, so ties keep both. Example: (0, 3, -1) gives magnitudes (∞, 3, 1) and returns
        /// (0, 0, -1).
        /// </summary>
        private Vector3 SelectShortestNonZero(Vector3 v)
        {
            Vector3 magnitudes = new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
            if (magnitudes[0] == 0f)
            {
                magnitudes[0] = float.PositiveInfinity;
            }
            if (magnitudes[1] == 0f)
            {
                magnitudes[1] = float.PositiveInfinity;
            }
            if (magnitudes[2] == 0f)
            {
                magnitudes[2] = float.PositiveInfinity;
            }
            if (magnitudes[0] > magnitudes[1] || magnitudes[0] > magnitudes[2])
            {
                v[0] = 0f;
            }
            if (magnitudes[1] > magnitudes[0] || magnitudes[1] > magnitudes[2])
            {
                v[1] = 0f;
            }
            if (magnitudes[2] > magnitudes[1] || magnitudes[2] > magnitudes[0])
            {
                v[2] = 0f;
            }
            return v;
        }

        /// <summary>
        /// An escape value of at least 0.01 replaces the desired value with its sign and at most
        /// 0.05 per tick. Otherwise a positive step is capped by maxPos and a negative one by
        /// maxNeg. Example: a desired -0.2 with maxNeg 0.05 gives -0.05. An infinite escape only
        /// logs and leaves the step as it was.
        /// </summary>
        private Vector3 LimitMovement(int index, Vector3 maxPos, Vector3 maxNeg, Vector3 desired, Vector3 dirToEscape)
        {
            if (Mathf.Abs(dirToEscape[index]) >= 0.01f)
            {
                if (dirToEscape[index] < float.PositiveInfinity)
                {
                    desired[index] = Mathf.Sign(dirToEscape[index]) * Mathf.Min(Mathf.Abs(dirToEscape[index]), 0.05f);
                }
                else
                {
                    AdvLogger.LogError("Direction to escape is infinite", LogOptions.OnlyWhenDebugging);
                }
            }
            else if (desired[index] > 0f)
            {
                desired[index] = Mathf.Min(desired[index], maxPos[index]);
            }
            else if (desired[index] < 0f)
            {
                desired[index] = -Mathf.Min(-desired[index], maxNeg[index]);
            }
            return desired;
        }

        /// <summary>
        /// Free: the root eases toward level yaw at 2 × fixedDeltaTime per call, and the head snaps
        /// level. Carried: local pitch and roll are removed, then the head blends from world-level
        /// toward the construct's tilt, with 20° or less of combined pitch and roll staying level
        /// and 60° or more following fully. Example: 35° gives a blend of 0.375, and the captured
        /// yaw is restored at the end.
        /// </summary>
        public override void SetRootAndHeadRotation(Transform root, Transform head)
        {
            if (!CarryingConstruct.IsBeingCarried)
            {
                Vector3 forward = root.forward;
                forward.y = 0f;
                root.rotation = Quaternion.Slerp(root.rotation, Quaternion.LookRotation(forward, Vector3.up), 2f * Time.fixedDeltaTime);
                forward = head.forward;
                forward.y = 0f;
                head.rotation = Quaternion.LookRotation(forward, Vector3.up);
                return;
            }
            float y = head.rotation.eulerAngles.y;
            head.localRotation = Angles.RemoveRollAndPitch(head.localRotation);
            Quaternion levelRotation = Angles.RemoveRollAndPitch(head.rotation);
            Vector3 eulerAngles = head.rotation.eulerAngles;
            float fadeStart = 20f;
            float fadeRange = 40f;
            float tiltBlend = Mathf.Clamp01((Mathf.Abs(Angles.FixRot180To180(eulerAngles.x)) + Mathf.Abs(Angles.FixRot180To180(eulerAngles.z)) - fadeStart) / fadeRange);
            head.rotation = Quaternion.Slerp(levelRotation, head.rotation, tiltBlend);
            head.rotation = Quaternion.Euler(head.rotation.eulerAngles.x, y, head.rotation.eulerAngles.z);
        }

        /// <summary>
        /// Casts 10 units and takes the first sorted hit on a block that is not pathfindable; with
        /// no such hit, the distance is infinite. The margin is subtracted with a floor of 0. On
        /// upward-facing hits with slopes allowed, angle/90 is added back, capped at the ray
        /// length. Example: ray 1.0, margin 0.5 and 45° give 1.0.
        /// </summary>
        private float DistanceToObstacle(Vector3 dir, float margin, bool useSlopes, Vector3 gpMargin, Vector3 gp, AllConstruct main)
        {
            _ourCaster.Setup(gpMargin, dir, 10f, 4, true);
            GridCastReturn result = _ourCaster.GridCastOneConstructables(main);
            float distance = float.PositiveInfinity;
            if (result.HitSomething)
            {
                GridCastHit gridCastHit = result.SortedHits.FirstOrDefault(t => !t.BlockHit.IsPathfindable());
                if (gridCastHit != null)
                {
                    if (useSlopes && gridCastHit.LocalNormal.y > 0.05f)
                    {
                        Angle angle = gridCastHit.IncidenceAngle(gridCastHit.RayDirection);
                        angle = angle.absolute;
                        float slopeAllowance = (float)angle.Deg / 90f;
                        distance = Clamping.Clamp(gridCastHit.TotalLengthOfRay - margin + slopeAllowance, 0f, gridCastHit.TotalLengthOfRay);
                    }
                    else
                    {
                        distance = Clamping.Max(gridCastHit.TotalLengthOfRay - margin, 0f);
                    }
                }
                else
                {
                    distance = float.PositiveInfinity;
                }
            }
            else
            {
                distance = float.PositiveInfinity;
            }
            result.FinishedWithForNow();
            return distance;
        }

        /// <summary>
        /// Returns 0 unless the block at the capsule reference is alive, blocks pathfinding and
        /// does not ignore overlap. It then casts 10 units along dir: the first hit that opens from
        /// a surface gives its distance to the free surface plus 0.05, no such hit gives infinity,
        /// and no hit at all gives 0.
        /// </summary>
        private float DistanceToEscape(Vector3 pos, Vector3 dir, AllConstruct main)
        {
            float result = 0f;
            Block aliveBlockViaLocalPosition = main.AllBasicsRestricted.GetAliveBlockViaLocalPosition(main.AllBasicsRestricted.GlobalToLocalRounded(GetCapsuleReference()));
            if (aliveBlockViaLocalPosition == null || !aliveBlockViaLocalPosition.item.ExtraSettings.BlockPathfinding || aliveBlockViaLocalPosition.IgnoreOverlapCheck())
            {
                return 0f;
            }
            _ourCaster.Setup(pos, dir, 10f, 10, true);
            GridCastReturn castResult = _ourCaster.GridCastOneConstructables(main);
            if (castResult.HitSomething)
            {
                GridCastHit gridCastHit = castResult.SortedHits.FirstOrDefault(t => t.Into == BarrierCondition.OpenFromSurface);
                if (gridCastHit != null)
                {
                    result = gridCastHit.DistanceToFreeSurface + 0.05f;
                }
                else
                {
                    result = float.PositiveInfinity;
                }
            }
            castResult.FinishedWithForNow();
            return result;
        }
    }
}
