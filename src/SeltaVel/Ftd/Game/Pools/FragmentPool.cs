/*
 * Holds the pooled fragments, steps them as a last-phase job and draws them each LateUpdate as one
 * batch of matrices. Only non-client games spawn or simulate fragments. ActivateHere reuses an
 * idle slot, or else the last slot the index cycle reached, and registers it for qualification
 * tracking in that game type. Pool size comes from the gameplay profile's fragmentation limit.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using UnityEngine;
using UnityEngine.Rendering;

namespace SeltaVel.Ftd.Game.Pools
{
    public class FragmentPool : GenericSimplePool<PooledFragment>, IThreadTask
    {
        /// <summary>
        /// Neither flag requires the job to finish before the end of the phase or frame.
        /// </summary>
        public virtual bool HasToBeFinishedAtTheEndOfThePhase
        {
            get { return false; }
        }

        public virtual bool HasToBeFinishedAtTheEndOfTheFrame
        {
            get { return false; }
        }

        public readonly object LOCK = new object();		

        /// <summary>
        /// RenderAll fills at most 1023 matrices, all taken from slots below that index.
        /// </summary>
        private readonly Matrix4x4[] _matrices = new Matrix4x4[1023];

        public FragmentPool ()
        {
            Indexor.MultiplayerPoolCap = 500;
            // Both registrations are reversed in TearDown.
            GameEvents.Pool.LastPhase.AddJob(this);
            GameEvents.LateUpdate.RegWithEvent(this.RenderAll);
            int fragmentionLimit = ProfileManager.Instance.GetModule<MGameplay_Ftd>().FragmentionLimit;
            this.Spawn(fragmentionLimit);
        }

        public override void TearDown()
        {
            base.TearDown();
            GameEvents.Pool.LastPhase.RemoveJob(this);
            GameEvents.LateUpdate.UnregWithEvent(this.RenderAll);
        }

        public void Perform(ITimeStep dt)
        {
            // Nothing moves while time is paused.
            if (GameTimer.Instance.TimeScaleCache == 0f)
            {
                return;
            }
            if (Net.NetworkType != NetworkType.Client)
            {
                // The start value from AllFixed is handed back to its Finish so the whole pass is
                // timed; 0 is used when profiling is off.
                float start = P.Active ? AbstractModule<ProjectileProfiler>.Instance.AllFixed.Start() : 0f;
                if (P.Active) AbstractModule<ProjectileProfiler>.Instance.FragmentsFixed.Start();
                for (int index = 0; index < Indexor.PoolSize; index++)
                {
                    if (this.PoolArray[index].IsActive)
                    {
                        this.PoolArray[index].Run();
                    }
                }
                if (P.Active) AbstractModule<ProjectileProfiler>.Instance.FragmentsFixed.Finish(-1f);
                if (P.Active) AbstractModule<ProjectileProfiler>.Instance.AllFixed.Finish(start);
            }
        }

        public override void Reset()
        {
            foreach (PooledFragment fragment in PoolArray)
            {
                if (fragment.IsActive)
                {
                    fragment.Deactivate();
                }
            }
        }

        public PooledFragment ActivateHere(Vector3 p, Vector3 v, float kineticDamage, float armourPiercing, IDamageLogger gunner)
        {
            if (Net.IsClient)
            {
                 AdvLogger.LogError("Client should not be spawning fragmentation");
                // Clients get null back and nothing is activated.
                return null;
            }
            int tries = 0;
            int index = 0;
            // If no idle slot turns up before CycleInactiveIndex returns false, the last index is
            // reused and its fragment is re-activated in place.
            while (Indexor.CycleInactiveIndex(ref tries, ref index))
            {
                if (!PoolArray[index].IsActive)
                {
                    break;
                }
            }
            var pooled = PoolArray[index];
            pooled.ActivateHere(p, v, kineticDamage, armourPiercing, gunner);

            if (GAME_STATE.GetGameType() == enumGameType.qualification) QualificationMain.i.TestManager.ProjectileManager.NewTrackableDamagingObject(pooled);
            return pooled;
        }

        public void RenderAll()
        {
            // Only the first 1023 slots are scanned; active fragments beyond that index are not
            // drawn here.
            int slotsToDraw = Math.Min(1023, Indexor.PoolSize);
            int drawCount = 0;
            Vector3 scale = Vector3.one;
            for (int i = 0; i < slotsToDraw; i++)
            {
                PooledFragment pooledFragment = this.PoolArray[i];
                if (pooledFragment.IsActive)
                {
                    // Scale is always one; only position and rotation vary.
                    this._matrices[drawCount++] = Matrix4x4.TRS(pooledFragment.Position, pooledFragment.Rotation, scale);
                }
            }
            // Skips the draw call when no fragment is active.
            if (drawCount > 0)
            {
                FragmentHelp.RenderAll(this._matrices, drawCount);
            }
        }
    }
}
