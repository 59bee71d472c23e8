/*
 * Fires a burst of fragments from one point. The constructor fixes origin, orientation, inherited
 * velocity and gunner, pulling the origin back out of a construct that was hit. CreateFrags then
 * spreads the requested count over a cone, optionally merging them into fewer, stronger fragments.
 * Each fragment is taken from FragmentPool under its lock and given a trail from TrailPool.
 */
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
    public class FragGenerator
    {
        private Vector3 _position;

        private Vector3 _startingVelocity;

        private Quaternion _rotation;

        private IDamageLogger _gunner;

        public bool InteractWithMissiles { get; set; }

        public Color TrailColor { get; set; }

        public float TrailTime { get; set; }

        public float TrailWidth { get; set; }

        public FragGenerator(Vector3 position, Quaternion rotation, Vector3 startingVelocity, IDamageLogger gunner, IAllConstructBlock constructHit = null)
        {
            TrailColor = Color.white;
            _startingVelocity = startingVelocity;
            _gunner = gunner;
            _rotation = rotation;
            if (constructHit != null)
            {
                // Component of the construct's velocity along the travel direction; negative means
                // the construct is moving toward the shell.
                var moveTowardsFactor = Vector3.Dot(constructHit.Velocity,_startingVelocity)/_startingVelocity.magnitude;
                if (moveTowardsFactor < 0)
                {
                    // Backs the origin off by 0.5 plus the distance the construct closes in one
                    // fixed step. Travel (0,0,100) against a construct at (0,0,-50) gives factor
                    // -50, so a 0.02 step moves the origin back 1.5.
                    var didstance = -moveTowardsFactor*GameTimer.Instance.FixedDeltaTimeCache;
                    _position = position -startingVelocity.normalized*(0.5f+1*didstance);    
                }
                else
                {
                    _position = position -startingVelocity.normalized*(0.5f);    
                }
            }
            else
            {
                _position = position;
            }
        }

        [ExtraThread("Must be executable from any thread")]
        public void CreateFrags(WeaponConfig config, int count, float coneAngle, float offsetAngle, int maxFragCountToMergeTo = 2147483647)
        {
            if (Net.IsClient)
            {
                 AdvLogger.LogError("Client should not be spawning fragmentation");
            }

            // Total damage is kept: 100 fragments of 10 merged to 20 become 20 fragments of 50.
            // The merged value is written back into config.
            if (count > maxFragCountToMergeTo)
            {
                config.KineticDamage = GetMergedDamage(count, maxFragCountToMergeTo, config.KineticDamage);
                count = maxFragCountToMergeTo;
            }
            TrailTime = SharedWeaponConstants.GetShellTrailTime(config.Speed + _startingVelocity.magnitude) * 0.5f;
            TrailWidth = SharedWeaponConstants.GetFragTrailWidth(config.KineticDamage);
            Vector3 fragVelocity;
            Quaternion fragRotation;
            // Wider cones give more damage per fragment: 0° gives 0.125×, 36° gives 0.5× and 196°
            // gives 1×.
            float fragDamage = config.KineticDamage * FragGenerator.GetAngleDamageMultiplier(coneAngle);
            Vector3 rightAxis = this._rotation * Vector3.right;
            Vector3 axis = this._rotation * Vector3.forward;
            // Uniform sampling over the spherical cap: acos(1 - capSample*(1 - cos cone)) spreads
            // directions evenly by solid angle rather than bunching them at the centre.
            float capFactor = 1f - Mathf.Cos(0.017453292f * coneAngle);
            FragmentPool pool = SimplePooler.GetPool<FragmentPool>();
            // The lock serialises pool activation, because this method may run from any thread.
            lock (pool.LOCK)
            {
                for (int i = 0; i < count; i++)
                {
                    float capSample = Aux.Rnd.NextFloat(0f, 1f);
                    // 57.29578 and 0.017453292 convert between radians and degrees.
                    float tiltAngle = 57.29578f * Mathf.Acos(1f - capSample * capFactor);
                    float angle = Aux.Rnd.NextFloat(-180f, 180f);
                    // Applied from right to left after _rotation: tilt off the forward axis, spin
                    // around it by a random angle, then pitch the whole cone by -offsetAngle.
                    fragRotation = Quaternion.AngleAxis(-offsetAngle, rightAxis) * Quaternion.AngleAxis(angle, axis) * Quaternion.AngleAxis(tiltAngle, rightAxis) * this._rotation;
                    fragVelocity = config.GetVelocityVectorNormalized(fragRotation * Vector3.forward, this._startingVelocity, 1f);
                    PooledFragment pooledFragment = pool.ActivateHere(this._position, fragVelocity, fragDamage, config.ArmourPiercing, this._gunner);
                    pooledFragment.InteractWithMissiles = InteractWithMissiles;
                    pooledFragment.Run();
                    Pooler.GetPool<SeltaVel.Effects.Pools.Trails.TrailPool>().CreateTrailHere(pooledFragment, TrailColor, TrailWidth, TrailTime);
                }
            }
        }

        public static float GetAngleDamageMultiplier(float coneAngle)
        {
            return (2f  + Mathf.Sqrt(coneAngle)) /16;
        }

        public static float GetMergedDamage(int fragCount, int maxFragCount, float fragDamage)
        {
            // Unchanged when no merge is needed; otherwise spreads fragCount×fragDamage over
            // maxFragCount.
            if (fragCount <= maxFragCount)
            {
                return fragDamage;
            }
            return fragCount * fragDamage / maxFragCount;
        }
    }
}
