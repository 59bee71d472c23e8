/*
 * Ordered list of a test's damagers. AddDamager returns its argument with its own type for further
 * setup.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.DamageTesting
{
    public class Damagers
    {
        public T AddDamager<T>(T newDamager) where T : IDamager
        {
            DamagerList.Add(newDamager);
            return newDamager;
        }

        public List<IDamager> DamagerList { get; } = new List<IDamager>();
    }
}
