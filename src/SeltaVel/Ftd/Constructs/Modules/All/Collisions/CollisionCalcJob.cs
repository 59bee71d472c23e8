/*
 * Runs pooled CollisionDamageRoutine objects on a thread pool phase, working through each
 * routine's queued collision damage once per pass. When profiling is active, it times each run
 * under the threaded collision damage profile.
 */
using SeltaVel.Common.Colliders;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Profiling;

namespace SeltaVel.Ftd.Constructs.Modules.All.Collisions
{
    public class CollisionCalcJob : AbstractPooledTask<CollisionDamageRoutine>
    {
        public CollisionCalcJob(IThreadPooler pooler, int phase) : base(pooler, phase)
        {
        }


        protected override void PerformOnObject(ITimeStep dt, CollisionDamageRoutine obj)
        {
            // The start value is only taken when profiling is on, and Finish is skipped under the
            // same check.
            var watch = P.Active ? ColliderProfile.Instance.ThreadedCollisionDamage.Start() : 0f;

            obj.RunNextCollision();

            if (P.Active)
                ColliderProfile.Instance.ThreadedCollisionDamage.Finish(watch);
        }
    }
}
