/*
 * Base class for test damagers. Subclasses implement Spawn, and GetRunnerReward, which returns
 * null, supplies their gunner.
 */
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageTesting;

namespace SeltaVel.Ftd.DamageTesting
{
    public abstract class AbstractDamager : IDamager
    {
        public float TriggerTime { get; set; }

        protected IDamageLogger GetRunnerReward()
        {
            return null;
        }

        public abstract void Spawn();
    }
}
