/*
 * Manages what a missile aims at, and throttles its collision casts. MissileTargetingManager holds
 * the current MissileTarget and replaces it through SetTarget under priority rules. When no valid
 * target exists, it falls back to a fixed point far ahead or to a sea-skimming point from
 * PosReturnSeaSkimLerp. MissileTarget bundles a position source, a validity check, a position
 * modifier and a velocity measurement. MissileCastingSystem runs cheap long-range grid casts on
 * every tenth call, and switches to full casts on every call for a while after a hit.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.Planets.World;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public class MissileTargetingManager
    {
        public static ILocFile _locFile;
        
        private readonly Missile _missile;

        public bool WaitForOneTurn { get; set; }    // this is used to stop missiles, which are immobile at the point of launch, being influenced by dogging immediately after launch

        public MissileTarget Target { get; private set; }

        public Vector3 InitialAimDirection { get; set; }
        public Vector3 GantryFiringDirection { get; set; }

        public Vector3 GuidanceAimPoint { get; set; }
        /// <summary>
        /// Read by PosReturnSeaSkimLerp to set the skimming altitude for non-torpedo missiles.
        /// </summary>
        public float LaunchAltitude { get; set; }

        /// <summary>
        /// Only ever rises: each accepted target raises it to that target's priority if that is
        /// higher.
        /// </summary>
        public MissileTargetPriority HighestPriorityEver = MissileTargetPriority.Nothing;

        static MissileTargetingManager()
        {
            _locFile = Loc.GetFile("Missile_TargetingManager");
        }

        public MissileTargetingManager(Missile missile)
        {
            _missile = missile;

            // Uses ApplyRegardless so that Target is never null once construction finishes.
            SetDefaultTarget(_locFile.Get("String_NoTarget", "No target"), MissileTargetPriority.Nothing, MissileTargetPriorityUse.ApplyRegardless);
        }

        /// <summary>
        /// Returns the shared universal target list itself, not a copy.
        /// </summary>
        public List<I_Targetable> GetPotentialTargets()
        {
            return Objects.Instance.UniversalTargets.Objects;
        }

        /// <summary>
        /// An invalid or null current target is always replaced. Otherwise the new target wins on
        /// an equal or higher priority (compared by enum value), or whenever use is
        /// ApplyRegardless. Positions closer than 2 units, for example a difference of (1,1,1) with
        /// squared length 3, count as the same target.
        /// </summary>
        public bool SetTarget(MissileTarget newTarget, MissileTargetPriorityUse use)
        {
            bool didSetTarget = false;

            if (Target == null || !Target.IsValid())
            {
                Target = newTarget;
                didSetTarget = true;
            }
            else if (newTarget.Priority >= Target.Priority || use == MissileTargetPriorityUse.ApplyRegardless)
            {
                Vector3 targetMovement = Target.GetPosition() - newTarget.GetPosition();
                if (targetMovement.sqrMagnitude < 4)
                {
                    // if the target is basically the same, we update the new target to copy the velocity from the old one, to stop the velocity from
                    // jumping when we change missile guidance mode
                    newTarget.VelocityMeasurement.Prime(Target.VelocityMeasurement.Velocity);
                }

                Target = newTarget;
                didSetTarget = true;
            }

            if (didSetTarget)
            {
                HighestPriorityEver = (MissileTargetPriority) Mathf.Max((int)HighestPriorityEver, (int)newTarget.Priority);
            }

            return didSetTarget;
        }

        public void SetDefaultTarget(string description = "No target" , MissileTargetPriority priority = MissileTargetPriority.DefaultManeuver , MissileTargetPriorityUse use = MissileTargetPriorityUse.ApplyIfHigherOrSamePriority)
        {
            // The aim point is computed once, 10000 units ahead, and the lambda returns that fixed
            // point, so it does not move with the missile; hence the zero velocity measurement.
            Vector3 direction = _missile.Position + _missile.Forward * 10000f;
            SetTarget(new MissileTarget(description , new PositionReturnPosition(() => direction) , priority) { VelocityMeasurement = new ZeroVelocityMeasurement() }, use);
        }

        public Vector3 GetPositionOfTarget()
        {
            // Returns the zero vector when there is no valid target.
            return Target == null || !Target.IsValid() ? Vector3.zero : Target.GetPosition();
        }

        public Vector3 GetVelocityOfTarget()
        {
            // Returns zero velocity for an invalid target.
            return Target.IsValid() ? Target.VelocityMeasurement.Measure() : Vector3.zero;
        }

        public void LimitTargetPositionToUnderwater()
        {
            // Replaces the current target's modifier so its height never exceeds 0. A later
            // SetTarget brings in a new target with the default identity modifier.
            Target.FnPositionModifier = I => {I.y = Mathf.Min( I.y , 0f );  return I; };
        }

        public void TargetSelectionInAbsenseOfGuidanceOrBeforeGuidanceStarts(float timeSinceLaunch)
        {
            // Falls back to sea skimming when the target is invalid or has Nothing priority.
            if (!Target.IsValid() || Target.Priority == MissileTargetPriority.Nothing)
            {
                AimToSkimSeaInCurrentDirection(MissileTargetPriority.DefaultManeuver, MissileTargetPriorityUse.ApplyRegardless);
            }
        }

        // called after every target search to replace our invalid targets with something silly that won't hit anything
        public void WipeInvalidTargets()
        {
            if (!Target.IsValid())
            {
                AimToSkimSeaInCurrentDirection(MissileTargetPriority.DefaultManeuver, MissileTargetPriorityUse.ApplyRegardless);
            }
        }

        /// <summary>
        /// Each call creates a new sea-skimming position source bound to this manager and missile.
        /// </summary>
        public void AimToSkimSeaInCurrentDirection(MissileTargetPriority priority = MissileTargetPriority.DefaultManeuver, MissileTargetPriorityUse use = MissileTargetPriorityUse.ApplyRegardless)
        {
            SetTarget(new MissileTarget(_locFile.Get("Target_SeaSkimming", "Sea skimming")  , new PosReturnSeaSkimLerp(this , _missile) , priority) { VelocityMeasurement = new ZeroVelocityMeasurement() }, use);
        }
    }

    public class MissileCastingSystem : IMissileCastingSystem
    {
        /// <summary>
        /// True while the counter set by the last hit has not yet run out.
        /// </summary>
        bool _fullCasting => _fullCastingCounter > 0;
        int _castIndex = 0;
        
        // when we are close to an enemy ship we want to do 40 frames full checks in a row to make sure they don't escape us
        int _fullCastingCounter = 0;
        int _counterMaxValue = 40;

        // when we don't do a full check we only cast on every nth frame
        int _castingModulus = 10;

        /// <summary>
        /// Coarse casts reach 30 times the requested range.
        /// </summary>
        float _castingRangeModifier = 30f;

        GridCasts.GridCasting _ourCaster = new GridCasts.GridCasting();

        public MissileCastingSystem() { }

        /// <summary>
        /// Returns null on any call without a full cast. Starting idle: call 0 makes a coarse cast,
        /// and on a miss calls 1 to 9 return null before call 10 casts again. A hit sets the
        /// counter to 40 and a full cast runs in that same call. After 40 full-range misses in a
        /// row, the system returns to coarse mode.
        /// </summary>
        public GridCasts.GridCastReturn Cast(Vector3 position, Vector3 direction, float range)
        {
            // every n frames do a long range cast to check whether anything is close enough to start full casting
            if (!_fullCasting)
            {
                if (_castIndex++ % _castingModulus == 0)
                {
                    _ourCaster.Setup(position, direction, range * _castingRangeModifier);
                    GridCasts.GridCastReturn result = _ourCaster.AllConstructs(StaticConstructablesManager.constructables);

                    if (result.HitSomething)
                    {
                        _fullCastingCounter = _counterMaxValue;
                        _castIndex = 0;
                    }

                    // Releases the coarse result, which is never returned; the full result is
                    // handed back without this call.
                    result.FinishedWithForNow();
                }
            }

            if (_fullCasting)
            {
                _ourCaster.Setup(position, direction, range);
                GridCasts.GridCastReturn bigResult = _ourCaster.AllConstructs(StaticConstructablesManager.constructables);

                if (bigResult.HitSomething)
                {
                    _fullCastingCounter = _counterMaxValue;
                }
                else
                {
                    _fullCastingCounter--;
                }

                return bigResult;
            }

            else return null;
        }
    }

    /// <summary>
    /// A target is valid only while both its validity function and its position source report
    /// valid.
    /// </summary>
    public class MissileTarget
    {
        public string TargetingSourceName { get; }
        public MissileTargetPriority Priority { get; }

        public IPositionReturn FnPosition { get; }
        public Func<bool> FnValid { get; set; }
        public Func<Vector3, Vector3> FnPositionModifier { get; set; }

        public IVelocityMeasurement VelocityMeasurement { get; set; }

        public MissileTarget(string sourceName , IPositionReturn fnPosition , MissileTargetPriority priority)
        {
            TargetingSourceName = sourceName;
            Priority            = priority;

            FnPosition           = fnPosition;
            // By default a target is always valid and its position passes through unchanged.
            FnValid              = () => true;
            FnPositionModifier   = (v) => v;

            // Velocity is measured from the same position source; fixed-point targets overwrite
            // this with a zero measurement.
            VelocityMeasurement = new FrameVelocityMeasurement(fnPosition);
        }

        public MissileTarget(string sourceName, IPositionReturn fnPosition, MissileTargetPriority priority, Func<bool> fnValid)
            : this(sourceName , fnPosition , priority)
        {
            // A null fnValid keeps the default always-valid check.
            if (fnValid != null)
            {
                FnValid = fnValid;
            }
        }

        public Vector3 GetPosition()
        {
            // The modifier is applied only to a valid position; otherwise the zero vector is
            // returned.
            return FnPosition.Valid ? FnPositionModifier(FnPosition.Position) : Vector3.zero;
        }

        public bool IsValid()
        {
            return FnValid() && FnPosition.Valid;
        }

    }

    /// <summary>
    /// Sea-skimming aim point 400 units ahead, valid until CleanUp clears its references.
    /// </summary>
    public class PosReturnSeaSkimLerp : PositionReturnAbstract
    {
        private MissileTargetingManager _targetter;
        private Missile _missile;

        public const float _forwardDistanceToAimFor = 400f;

        public PosReturnSeaSkimLerp(MissileTargetingManager targetter , Missile missile)
        {
            _targetter = targetter;
            _missile = missile;
        }

        public override bool Valid => _targetter != null && _missile != null;

        public override void CleanUp()
        {
            _targetter = null;
            _missile   = null;
        }

        public override Vector3 Position
        {
            get
            {
                // For torpedoes, the point is 400 ahead with its height capped at -1. In Depth
                // mode it is replaced by the running depth, for example -10.
                if (_missile.Blueprint.IsTorpedo)
                {
                    Vector3 result = _missile.Position + _missile.Forward * _forwardDistanceToAimFor;
                    result.y       = Mathf.Min(result.y , -1f);

                    if (_missile.MissilePhysics.GetRunningDepth(out float depth))
                    {
                        result.y = depth;
                    }

                    return result;
                }
                else
                {
                    // t stays 0 until 3 seconds of flight and reaches 1 at 5 seconds; at 4 seconds
                    // it is 0.5.
                    float t                 = Mathf.Clamp01((_missile.FlightTime - 3f) / 2f);

                    Vector3 from            = _missile.Forward;
                    // A nearly vertical gantry direction (|y| of 0.95 or more) has almost no
                    // horizontal part to normalise, so the missile's forward direction is used
                    // instead.
                    Vector3 to              = Mathf.Abs( _targetter.GantryFiringDirection.y ) < 0.95 ? _targetter.GantryFiringDirection : from;

                    from.y = 0f;
                    to.y = 0f;

                    from.Normalize();
                    to.Normalize();

                    // At t = 0 the aim follows the gantry's horizontal heading, and it turns to
                    // the missile's own heading by t = 1.
                    Vector3 lerped          = Vector3.Slerp(to, from, t);

                    Vector3 result          = _missile.Position + (lerped * _forwardDistanceToAimFor);

                    // Skims 20 below the launch altitude but never under 20: a launch at 100 gives
                    // 80, and a launch at 30 gives 20.
                    result.y                = Mathf.Max(_targetter.LaunchAltitude - 20f, 20f);

                    return result;
                }

            }
        }
    }

    public class SonarTarget
    {
        public float t;

        public I_Targetable iTarget { get; private set; }
        public IPositionReturn AimPoint { get; private set; }
        public float FOM { get; private set; }

        public SonarTarget(I_Targetable target, IPositionReturn pos, float FOM)
        {
            iTarget     = target;
            AimPoint    = pos;
            this.FOM    = FOM;
            // Records the game time at which this sonar contact was created.
            t           = Time.time;
        }
    }

    /// <summary>
    /// A point a fixed offset ahead of a moving object; a unit initial direction puts it 100 units
    /// ahead.
    /// </summary>
    public class FollowInitialDirectionPosition : PositionReturnAbstract
    {
        private ThreadedGameObject _currentPosition;
        private Vector3 _initialDirection;

        public FollowInitialDirectionPosition(ThreadedGameObject currentPosition, Vector3 initialDirection)
        {
            _currentPosition  = currentPosition;
            _initialDirection = initialDirection * 100f;
        }

        /// <summary>
        /// Follows the object's current position, so the point moves with it while keeping the
        /// direction fixed at construction.
        /// </summary>
        public override Vector3 Position => _currentPosition.SafePosition + _initialDirection;

        public override bool Valid => _currentPosition != null;

        public override void CleanUp()
        {
            _currentPosition = null;
        }
    }
}
