/*
 * Models how a moving object meets the water surface, one physics step per OtherStuff call. Each
 * call compares the object's current height with the accurate water height at that point, and with
 * the height stored from the previous call, to detect a surface crossing. On a crossing it may
 * roll a skim, which sends the velocity upward, and it queues one splash that runs later through
 * SplashCallback. While below the surface it damps the velocity. ChanceToSkim and SplashSize are
 * used up as the object interacts with the water, and Reset restores them together with the stored
 * height.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Effects;
using SoundSystem = SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.Pools.Splashes;
using SeltaVel.Environments;
using SeltaVel.Modding;
using SeltaVel.Physics;
using UnityEngine;

namespace SeltaVel.Common.Planets
{

    public class ObjectInteractionWithWater : IObjectInteractionWithWater
    {
        public float ChanceToSkim { get; set; }
        public int SplashSize { get; set; }
        public float WaterEffectStrength { get; set; }
        public float SkimAngle { get; set; }

        /// <summary>
        /// A stored value of exactly 0 means there is no previous sample, so the first call after
        /// Reset never reports a crossing.
        /// </summary>
        float _lastPositionRelativeToWater = 0.0f;
	/// <summary>
	/// Base underwater damping rate. It is shared by all instances, multiplied by
	/// WaterEffectStrength, and passed with the fixed timestep to AttenuateBasedOnTime.
	/// </summary>
	static float _underwaterAttenuationPerSecond = 0.7f;

        public ObjectInteractionWithWater()
        {
            Reset();
        }
        
        public void Reset(float skimChances = 0.5f, int splashSize = 10)
        {
            ChanceToSkim = skimChances;
            SplashSize = splashSize;
            WaterEffectStrength = 1;
            SkimAngle = 0.15f;
            _lastPositionRelativeToWater = 0f;
        }

        /// <summary>
        /// Changes velocity in place and returns true only when a skim bounce happened on this
        /// call.
        /// </summary>
        public bool OtherStuff(Vector3 position, ref Vector3 velocity)
        {
            //maths
            float waterY = UniMath.MainFrame.GetWaterHeightAtFramePoint(FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), position, QueryType.Accurate);
            bool brokeSurface = false;

            //check transition
            float relativePos = position.y;
            bool transitionOccured = false;
            // A crossing needs the previous height on one side of the current water height and the
            // current height strictly on the other side. Touching the surface exactly does not
            // count.
            if (_lastPositionRelativeToWater != 0f)
            {
                if ((_lastPositionRelativeToWater > waterY && relativePos < waterY))
                {
                    transitionOccured = true;
                }
                else if ((_lastPositionRelativeToWater < waterY && relativePos > waterY))
                {
                    transitionOccured = true;
                }
            }
            _lastPositionRelativeToWater = relativePos;

            //skim effect
            if (Core.Net.NetworkType != Core.NetworkType.Client)
                if (ChanceToSkim > 0.0f && transitionOccured && Mathf.Abs(velocity.normalized.y) < SkimAngle)
                {
                    if (Aux.Rnd.NextFloat(0.0f, 1.0f) < ChanceToSkim)
                    {
                        // Forces the vertical part upward and keeps 90% of the speed. For example,
                        // (100,-10,0) becomes (90,9,0).
                        velocity = new Vector3(velocity.x, Mathf.Abs(velocity.y), velocity.z);
                        velocity = velocity * 0.9f;
                        brokeSurface = true;
                    }
                    // The chance is spent whether or not the roll succeeded. With the default 0.5
                    // it drops to 0, so only one skim roll happens until Reset.
                    ChanceToSkim = Mathf.Max(ChanceToSkim - 1f, 0.0f);
                }

            //viscosity effect
            if (relativePos < waterY)
            {
                velocity = velocity.AttenuateBasedOnTime(_underwaterAttenuationPerSecond * WaterEffectStrength,
                    GameTimer.Instance.FixedDeltaTimeCache);
            }

            //visual splash
            if (SplashSize > 0 && transitionOccured)
            {
                // position is a by-value copy, so this lifts the splash just above the surface
                // without touching the caller's vector.
                position.y = waterY + 0.1f;
                _splashCallback.Enqueue(position, SplashSize);
                // Zeroing this limits the object to one splash until Reset.
                SplashSize = 0;
            }

            return brokeSurface;
        }

        void MainThreadSplash(Vector3 position)
        {

        }

        /// <summary>
        /// Runs later, when the callback queue is processed. It spawns the splash effect rotated to
        /// face up and plays a random clip from the "Splashes" collection when one exists.
        /// </summary>
        public class SplashCallback : CallbackJustObjects<Vector3, int>
        {
            protected override void ApplyTo(Vector3 position, int splashSize)
            {
                Pooler.GetPool<SplashPool>().ActivateProjectileSplashHere(position, Quaternion.Euler(-90, 0, 0), splashSize);

                var clip = Configured.i.AudioCollections.GetRandomClipByCollectionName("Splashes");
                if (clip != null)
                {
                    var request = new SoundSystem.SoundRequest(clip, position);
                    request.Priority = SoundSystem.SoundPriority.LOW;
                    // Bigger splashes sound lower. Size 100 gives 20/10 = 2 and size 400 gives 1,
                    // while size 10 gives about 6.3, which is clamped to 3.
                    request.Pitch = Mathf.Clamp(20f / Mathf.Sqrt(splashSize), 0.2f, 3f);
                    // This uses integer division before the conversion to float, so size 12 gives
                    // 2, not 2.4.
                    request.MinDistance = splashSize / 5;
                    request.Volume = 0.4f;
                    Pooler.GetPool<SoundSystem.AdvSoundManager>().PlaySound(request);
                }
            }
        }

        readonly ObjectInteractionWithWater.SplashCallback _splashCallback = new ObjectInteractionWithWater.SplashCallback();
    }

}
