/*
 * Runs the per-missile update on a pooled task: for each missile it refreshes the water levels,
 * then runs the seeker routine before the guidance routine, both with the same time step.
 */
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;

namespace SeltaVel.Ftd.Missiles
{
    public class MissilesJob : AbstractPooledTask<Missile>
    {
        public MissilesJob(IThreadPooler pooler, int phase) : base(pooler, phase)
        {
        }

        protected override void PerformOnObject(ITimeStep dt, Missile missile)
        {
            missile.MissilePhysics.CalculateWaterLevels();
            missile._movementControl.SeekerRoutine(dt);
            missile._movementControl.GuidanceRoutine(dt);
        }
    }
}
