/*
 * Drives a missile's rigidbody each tick. The constructor sets up the body (Unity gravity off,
 * rotation frozen, blueprint mass and drag), a capsule collider and a ballast mode taken from the
 * blueprint. CalculateWaterLevels stores the nose and tail heights relative to the wave surface.
 * Run reads the stored heights, so CalculateWaterLevels must run before it to give current values;
 * until then both heights are 0. Run applies gravity, picks a drag factor from how much of the
 * missile is submerged, and adds buoyancy forces in a way that depends on the ballast mode.
 */
using SeltaVel.Core.Help;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Profiling;
using UnityEngine;
using SeltaVel.Environments;
using SeltaVel.Core.CSharp;
using SeltaVel.Core;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public class MissilePhysics
    {
        /// <summary>
        /// Drag factor used when nose and tail are both underwater; Run uses 1 when both are above
        /// water and 3.5 when only one is.
        /// </summary>
        public const float WaterDragModifier = 7f;

        private Missile         _missile            = null;

        private CapsuleCollider _ourCollider;

        /// <summary>
        /// Holds the negated run depth as a height above water, so a run depth of 10 is stored as
        /// -10; it is 0 when there is no run depth.
        /// </summary>
        private float           _runningDepth       = 0f;
        private float           _buoyancyModifier   = 0f;

        // these track the viscosity underwater and in-air
        private readonly float _baseDrag;
        /// <summary>
        /// Blueprint drag values that SetDrag rescales on every Run.
        /// </summary>
        private readonly float _baseAngularDrag;

        /// <summary>
        /// Height of the nose and tail above the local wave surface; negative means submerged.
        /// </summary>
        public float NoseHeightAboveWater { get; private set; }
        public float TailHeightAboveWater { get; private set; }

        private BallastMode _ballastMode = BallastMode.None;

        public MissilePhysics(Missile missile)
        {
            _missile                    = missile;

            _baseDrag                   = _missile.Blueprint.MovementInfo.Drag();
            _baseAngularDrag            = _missile.Blueprint.MovementInfo.AngularDrag();

            // Unity gravity is turned off because Run applies gravity itself through
            // StaticPhysics, and skips it when the thruster asks for gravity to be disabled.
            _missile.Rigidbody.isKinematic = false;

            _missile.Rigidbody.centerOfMass   = new Vector3( 0f , 0f , 0f );
            _missile.Rigidbody.mass           = _missile.Blueprint.Mass;
            _missile.Rigidbody.drag           = _baseDrag;
            _missile.Rigidbody.angularDrag    = _baseAngularDrag;
            _missile.Rigidbody.useGravity     = false;

            // Rotation stays frozen at launch; Run releases it once TimeSinceLaunch exceeds 1
            // second.
            _missile.Rigidbody.constraints    = RigidbodyConstraints.FreezeRotation;

            InitCollider();

            float buoyancyModifier = _missile.Blueprint.MovementInfo.GetBuoyancyModifier( out bool hasATank );
            SetBallastSettings( hasATank , buoyancyModifier , _missile.Blueprint.MovementInfo.GetRunDepth() );

            // A height of 0 fails Run's "> 0" tests, so a Run before the first
            // CalculateWaterLevels treats the missile as fully submerged.
            NoseHeightAboveWater  = 0f;
            TailHeightAboveWater  = 0f;

        }

        /// <summary>
        /// Returns true only in Depth mode; depth is the stored negative height, for example -10.
        /// </summary>
        public bool GetRunningDepth(out float depth)
        {
            depth = _runningDepth;
            return _ballastMode == BallastMode.Depth;
        }

        public void CalculateWaterLevels()
        {
            if (P.Active) AbstractModule<MissileProfiler>.Instance.WaterHeight.Start();

            // A length fraction of 0 gives the tail position and 1 gives the nose.
            TailHeightAboveWater = HeightAboveWater( 0f);
            NoseHeightAboveWater = HeightAboveWater( 1f );

            if (P.Active) AbstractModule<MissileProfiler>.Instance.WaterHeight.Finish();
        }

        public void Run()
        {
            if (_missile.TimeSinceLaunch > 1f)
            {
                _missile.Rigidbody.constraints = RigidbodyConstraints.None;
            }

            if (P.Active) AbstractModule<MissileProfiler>.Instance.Physics.Start();

            if (!_missile.ThrusterWantsGravityDisabled)
            {
                StaticPhysics.ApplyGravity(_missile.Rigidbody);
            }


            // A higher factor means more drag: 1 fully in air, 3.5 half in water, 7 fully
            // underwater.
            if ((NoseHeightAboveWater > 0f) && (TailHeightAboveWater > 0f))
            {
                SetDrag(1f, _missile.VelocityForward, _missile.VelocityNormal, _missile.Position.y);
            }
            else if ((NoseHeightAboveWater > 0f) || (TailHeightAboveWater > 0f))
            {
                SetDrag(3.5f, _missile.VelocityForward, _missile.VelocityNormal, _missile.Position.y);
            }
            else
            {
                SetDrag(WaterDragModifier, _missile.VelocityForward, _missile.VelocityNormal, _missile.Position.y);
            }

            // The missile's weight vector, which every buoyancy force below is scaled from.
            Vector3 gravity = UnityEngine.Physics.gravity * _missile.Rigidbody.mass;

            // None mode only occurs with a run depth of 0, so it lifts any end that is below the
            // surface. A Depth-mode missile with any part above water uses the same per-end lift,
            // applied only to ends below the running depth.
            if ((_ballastMode == BallastMode.None) || ((_ballastMode == BallastMode.Depth) && ((NoseHeightAboveWater > 0f) || (TailHeightAboveWater > 0f))))
            {
                if (NoseHeightAboveWater < _runningDepth)
                {
                    AddBuoyancyForRunningDepth(gravity, _missile.NosePosition, NoseHeightAboveWater);
                }

                if (TailHeightAboveWater < _runningDepth)
                {
                    AddBuoyancyForRunningDepth(gravity, _missile.TailPosition, TailHeightAboveWater);
                }
            }
            else if (_ballastMode == BallastMode.Depth)    // below the water
            {
                // A fully submerged Depth-mode missile uses its midpoint height, with a scaling of
                // 1 at the centre of mass. A midpoint 0.5 below the running depth gives exactly
                // one weight of upward force, cancelling gravity.
                float heightAtCom = 0.5f * (NoseHeightAboveWater + TailHeightAboveWater);

                if (heightAtCom < _runningDepth)
                {
                    AddBuoyancyForRunningDepth(gravity, _missile.Rigidbody.worldCenterOfMass, heightAtCom, 1f);
                }
            }
            else if (_ballastMode == BallastMode.BallastModifier)
            {
                // BallastModifier mode lifts each end that is below the surface, with the force
                // scaled by the blueprint's buoyancy modifier.
                if (NoseHeightAboveWater < 0f)
                {
                    AddScaledBuoyancy(gravity, _missile.NosePosition, NoseHeightAboveWater);
                }

                if (TailHeightAboveWater < 0f)
                {
                    AddScaledBuoyancy(gravity, _missile.TailPosition, TailHeightAboveWater);
                }
            }

            if (P.Active) AbstractModule<MissileProfiler>.Instance.Physics.Finish();
        }

        /// <summary>
        /// With an end at least 1 below the surface, a modifier of 1.5 and gravity on: factor -1,
        /// mass delta -2.5, giving 1.25 weights upward at that end. With both ends submerged, the
        /// two -1 terms together cancel the applied gravity.
        /// </summary>
        private void AddScaledBuoyancy(Vector3 gravity , Vector3 position , float heightAboveWater)
        {
            // thrusters can't have a negative mass
            float factor = Clamping.Clamp(heightAboveWater , -1f , 0f);
            float massDeltaToApply = factor * _buoyancyModifier;

            // however if the thrusters are neutrally buoyant we fix it such that they only have their weight in air
            if (!_missile.ThrusterWantsGravityDisabled)
            {
                massDeltaToApply -= 1f;
            }

            _missile.Rigidbody.AddForceAtPosition(0.5f * gravity * massDeltaToApply , position);
        }
        /// <summary>
        /// The force is gravity times the clamped depth below the running depth, times 2 times the
        /// scaling. At the default 0.5 scaling, an end 0.4 below the target gets 0.4 of the
        /// missile's weight upward, up to one full weight.
        /// </summary>
        private void AddBuoyancyForRunningDepth(Vector3 gravity , Vector3 position , float heightAboveWater, float scalingFactor = 0.5f)
        {
            // we ignore anything too far above the water
            float factor = heightAboveWater - _runningDepth;
            factor = Clamping.Clamp(factor, -1f, 0f);
            
            _missile.Rigidbody.AddForceAtPosition(gravity * 2f * factor * scalingFactor, position);
        }

        /// <summary>
        /// At or below AirDensityBeings the value runs between 1 at altitude 0 and 0.95 at that
        /// altitude, clamped to 0.95..1. Above it, the planet's air density times 0.95 is clamped
        /// to 0.9..0.95. The final 0.75 scaling keeps the result within 0.675..0.75.
        /// </summary>
        public static float GetAirDensityModifier(float altitude)
        {
            float airDensityModifier = 1f;
            if (altitude <= WorldSpecification.i.Physics.AirDensityBeings)
            {
                // now mostly viscous
                airDensityModifier  = Mathf.Clamp(Interp.TwoPoints(new Vector2(0f, 1f), new Vector2(WorldSpecification.i.Physics.AirDensityBeings, 0.95f), altitude) , 0.95f, 1f);
            }
            else
            {
                // no longer viscous
                airDensityModifier  = Mathf.Clamp(Planet.i.World.Physics.GetAirDensityForAltitude(altitude) * 0.95f, 0.9f, 0.95f);
            }
            return 0.75f * airDensityModifier;
        }

        // here we replicate the formula used for 'real e-ships'
        private void SetDrag(float waterFactor, float velocityForward, float velocityNormal, float altitude)
        {
            // Example: base drag 0.1, water factor 1, air modifier 0.75, forward speed 100 and
            // normal speed 10 give 0.15 + 0.1 = 0.25. The normal-speed term ignores air density,
            // and the 0.01 floor keeps drag positive.
            float airDensityModifier = GetAirDensityModifier(altitude);

            // the x50's and so on are there to try to normalise drag numbers (just picked them because they matched the normal speed) so that a value of say one gives consistent transition speed regardless of the ships speed
            _missile.Rigidbody.drag = Mathf.Max(0.01f, airDensityModifier * _baseDrag * waterFactor * velocityForward / 50f
                                                     + _baseDrag *           waterFactor * velocityNormal  / 10f);
            
            // Angular drag never drops below 0.75 and grows with forward speed and the water
            // factor.
            _missile.Rigidbody.angularDrag = Mathf.Max(0.75f, airDensityModifier * _baseAngularDrag * waterFactor / 2f * velocityForward / 50f); // very strange angular drag equation, I really don't trust the result at all
        }

        /// <summary>
        /// Subtracts the water height at that point, under the current wave settings, from the
        /// world height of a point along the missile.
        /// </summary>
        private float HeightAboveWater(float lengthFraction)
        {
            Vector3 pos = _missile.LengthToGlobalPosition(lengthFraction);
            var waveSetting = FtdEnvironmentManager.Instance.GetCurrentWaveSettings();
            return (pos.y - MainFrame.GetWaterHeightAtFramePoint(waveSetting, pos));
        }

        /// <summary>
        /// A non-zero run depth takes precedence over having a tank; only with no run depth and no
        /// tank is the mode None.
        /// </summary>
        private void SetBallastSettings(bool hasATank, float ballastFactor, float runningDepth)
        {
            if (runningDepth != 0f) // torpedo like behaviour
            {
                _ballastMode = BallastMode.Depth;
            }
            else if (hasATank)
            {
                _ballastMode = BallastMode.BallastModifier;
            }
            else
            {
                _ballastMode = BallastMode.None;
            }

            _runningDepth       = -runningDepth;
            _buoyancyModifier   = ballastFactor;
        }
        
        private void InitCollider()
        {
            _ourCollider                = _missile.gameObject.EnsureComponent<CapsuleCollider>();     // NB Not a typo - it's at 0,0,0 because its parent is where the nose is

            _ourCollider.height         = _missile.Length;
            _ourCollider.material       = R_Missiles.missilePhysicsMaterial.Get();
            _ourCollider.center         = Vector3.zero;
            // In Unity's CapsuleCollider, direction 2 is the local Z axis.
            _ourCollider.direction      = 2;    // long axis
            SetColliderRadius();
        }

        /// <summary>
        /// The radius is half the blueprint diameter times the factor; the default of 1 matches the
        /// diameter exactly.
        /// </summary>
        public void SetColliderRadius(float factor = 1f) => _ourCollider.radius = _missile.Blueprint.Size.Diameter * 0.5f * factor;
    }
}
