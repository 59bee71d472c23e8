/*
 * Keeps one team's running damage total for each of six damage kinds, each paired with the game
 * time it last changed. NewDamageInfo adds to one total and stamps its time. RemoveAnExpiredEntry
 * zeroes totals that have not been touched for over five seconds. SetAll overwrites all six totals
 * and restamps every time. Clear resets the totals but leaves the times as they were.
 */
using System.Threading;

using SeltaVel.Core.Timing;
using SeltaVel.Ftd.DamageModels;

namespace SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay
{
    public class HudDamageInfoStore
    {
        public float CrashDamage_Time;
        public int CrashDamage;
        public float EmpDamage_Time;
        public int EmpDamage;
        public float ExplosiveDamage_Time;
        public int ExplosiveDamage;
        public float KineticDamage_Time;
        public int KineticDamage;
        public float LaserDamage_Time;
        public int LaserDamage;
        public float ParticleDamage_Time;
        public int ParticleDamage;

        /// <summary>
        /// A kind outside the six cases is ignored. The add is atomic, but the time stamp is a
        /// plain write after it.
        /// </summary>
        public void NewDamageInfo(int change, DamageType type)
        {
            // History shows me it's a better idea to just deal with race conditions with an InterLocked

            switch (type)
            {
                case DamageType.Kinetic:
                    Interlocked.Add(ref KineticDamage, change);
                    KineticDamage_Time = GameTimer.Instance.TimeCache;
                    break;
                case DamageType.Explosive:
                    Interlocked.Add(ref ExplosiveDamage, change);
                    ExplosiveDamage_Time = GameTimer.Instance.TimeCache;
                    break;
                case DamageType.Emp:
                    Interlocked.Add(ref EmpDamage, change);
                    EmpDamage_Time = GameTimer.Instance.TimeCache;
                    break;
                case DamageType.Laser:
                    Interlocked.Add(ref LaserDamage, change);
                    LaserDamage_Time = GameTimer.Instance.TimeCache;
                    break;
                case DamageType.Crash:
                    Interlocked.Add(ref CrashDamage, change);
                    CrashDamage_Time = GameTimer.Instance.TimeCache;
                    break;
                case DamageType.Particle:
                    Interlocked.Add(ref ParticleDamage, change);
                    ParticleDamage_Time = GameTimer.Instance.TimeCache;
                    break;
            }
        }

        public void RemoveAnExpiredEntry()
        {
            // Each kind is checked on its own. With TimeCache at 20, time is 15: a total stamped
            // at 14 is zeroed, while one stamped at 15 stays because the test is strict.
            var time = GameTimer.Instance.TimeCache - 5f; //5 second expiry

            if (time > KineticDamage_Time) KineticDamage = 0;
            if (time > ExplosiveDamage_Time) ExplosiveDamage = 0;
            if (time > EmpDamage_Time) EmpDamage = 0;
            if (time > LaserDamage_Time) LaserDamage = 0;
            if (time > CrashDamage_Time) CrashDamage = 0;
            if (time > ParticleDamage_Time) ParticleDamage = 0;
        }

        /// <summary>
        /// The times are left alone, so a total that takes damage again starts its own window from
        /// the new stamp.
        /// </summary>
        public void Clear()
        {
            KineticDamage = 0;
            ExplosiveDamage = 0;
            EmpDamage = 0;
            LaserDamage = 0;
            CrashDamage = 0;
            ParticleDamage = 0;
        }

        public void SetAll(int crashDamage, int empDamage, int explosiveDamage, int kineticDamage, int particleDamage, int laserDamage)
        {
            CrashDamage = crashDamage;
            EmpDamage = empDamage;
            ExplosiveDamage = explosiveDamage;
            KineticDamage = kineticDamage;
            ParticleDamage = particleDamage;
            LaserDamage = laserDamage;

            // All six kinds get the same stamp, so every total, including zeros, gets a fresh five
            // second window.
            CrashDamage_Time = GameTimer.Instance.TimeCache;
            EmpDamage_Time = GameTimer.Instance.TimeCache;
            ExplosiveDamage_Time = GameTimer.Instance.TimeCache;
            KineticDamage_Time = GameTimer.Instance.TimeCache;
            ParticleDamage_Time = GameTimer.Instance.TimeCache;
            LaserDamage_Time = GameTimer.Instance.TimeCache;
        }
    }
}
