/*
 * Queues explosions that hit a main construct and processes them in the pool's last phase.
 * Explosion caches the construct-local cell of the blast and enqueues the description. Perform
 * starts at most one new CustomExplosion per call, when the explosion pool allows it, and advances
 * every running explosion, dropping those reported finished. Perform's body runs only when its
 * JoinedLatch can be joined. CleanUp removes the job in Phase1, then stops and discards all queued
 * and running explosions in Phase2.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Modding;
using SeltaVel.Profiling;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
    [ConstructModule(typeof(IExplosions), typeof(IExplosionsRestricted))]
    public class ConstructableStandardExplosion : MainConstructModule, IExplosions, IExplosionsRestricted, IThreadTask
    {
        /// <summary>
        /// Filled by Explosion and drained by at most one entry per Perform call.
        /// </summary>
        private ConcurrentQueue<ExplosionDamageDescription> _explosionQueue = new ConcurrentQueue<ExplosionDamageDescription>();
        /// <summary>
        /// Explosions in progress, advanced each call and removed once finished.
        /// </summary>
        private List<CustomExplosion> _currentlyExploding = new List<CustomExplosion>();

        public virtual bool HasToBeFinishedAtTheEndOfThePhase => false;
        public virtual bool HasToBeFinishedAtTheEndOfTheFrame => false;

        private JoinedLatch _latch = new JoinedLatch();

        public ConstructableStandardExplosion(MainConstruct C) : base(C)
        {
        }

        public override void LinkUpExternallyPriorToBlocksInitialising()
        {
            // Registered with the last pool phase; CleanUp Phase1 removes it before Phase2 stops
            // the explosions.
            GameEvents.Pool.LastPhase.AddJob(this);
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.Phase1)
            {
                GameEvents.Pool.LastPhase.RemoveJob(this);
            }
            else if (phase == CleanUpPhase.Phase2)
            {
                ForceClearAllExplosions();
            }
        }

        /// <summary>
        /// Drops only queued descriptions; running explosions keep going, unlike in
        /// ForceClearAllExplosions.
        /// </summary>
        public void ClearAllExplosions()
        {
            if (!Active)
                return;
            _explosionQueue.DestroyConcurrentQueue();
        }

        /// <summary>
        /// Clears every explosion but does an extra check for residual explosions
        /// </summary>
        private void ForceClearAllExplosions()
        {
            _explosionQueue.DestroyConcurrentQueue();

            for(int i = 0; i < _currentlyExploding.Count; i++)
            {
                // Null entries are tolerated; every remaining explosion is stopped before the list
                // is discarded.
                _currentlyExploding[i]?.ForceStop();
            }

            _currentlyExploding.DestroyList();
        }

        public void Explosion(ExplosionDamageDescription DD)
        {
            if (!Active)
                return;

            // An explosion with no damage logger is logged and never queued.
            if (DD.DamageLogger == null)
            {
                AdvLogger.LogInfo("Gunner was null so no explosion will be created");
                return;
            }

            // Blasts on this construct reuse the precomputed MainConstructCell; others convert the
            // world position to a rounded local cell.
            if (DD.MainConstruct == this._construct)
                DD.ArrayPositionCache = DD.MainConstructCell;
            else
                DD.ArrayPositionCache = _construct.AllBasicsRestricted.GlobalToLocalRounded(DD.Position);


            _explosionQueue.Enqueue(DD);
        }

        public void Perform(ITimeStep dt)
        {
            // If the latch is already joined, this call does nothing. Exceptions are logged rather
            // than passed to the pool, and finally always releases the latch.
            if (_latch.NotJoinedThenJoin())
            {
                try
                {
                    // Network clients do no processing, so anything queued stays in the queue.
                    if (Active && Net.NetworkType != NetworkType.Client)
                    {
                        Explosions();
                    }
                }
                catch (System.Exception E)
                {
                    AdvLogger.LogException("Important: exception in explosion routine", E);
                }
                finally
                {
                    _latch.Finished();
                }
            }
        }

        private void Explosions()
        {
            // Rebuilds missing collections with a warning instead of failing.
            if (_explosionQueue == null)
            {
                AdvLogger.LogWarning("'_explosionQueue' is null, it should never happen");
                _explosionQueue = new ConcurrentQueue<ExplosionDamageDescription>();
            }
                
            if (_currentlyExploding == null)
            {
                AdvLogger.LogWarning("'_currentlyExploding' is null, it should never happen");
                _currentlyExploding = new List<CustomExplosion>();
            }

            var watch = P.Active ? MiscProfile.Instance.Explosions.Start() : 0f;

            if (!_explosionQueue.IsEmpty)
            {
                // When CustomExplosion has no capacity, the entry stays queued and a warning is
                // logged on every call until space frees up.
                if (CustomExplosion.CanGenerateNewExplosion())
                {
                    if (_explosionQueue.TryDequeue(out ExplosionDamageDescription queue))
                    {
                        CustomExplosion exp = CustomExplosion.NewExplosionStack(_construct, queue);

                        // A null result drops the already dequeued description.
                        if (exp != null)
                        {
                            _currentlyExploding.Add(exp);
                        }
                    }
                }
                else
                {
                    AdvLogger.LogWarning("No more explosions in the pool, delaying new explosion creation...");
                }
            }


            // Iterates backward so RemoveAt doesn't shift entries not yet visited; an entry is
            // removed when ProcessExplosion returns true, and null entries stay.
            for (int i = _currentlyExploding.Count - 1; i >= 0; i--)
            {
                if (_currentlyExploding[i] != null && _currentlyExploding[i].ProcessExplosion(_currentlyExploding.Count))
                {
                    _currentlyExploding.RemoveAt(i);
                }
            }

            if (P.Active) MiscProfile.Instance.Explosions.Finish(watch);
        }
    }
}
