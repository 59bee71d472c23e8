/*
 * Damage description for EMP hits. Each call to CalculateEmpDamage lets one component absorb part
 * of the remaining potential according to its susceptibility, health and damage factor, and also
 * subtracts a flat resistivity cost.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public class EmpDamageDescription : AbstractDamageDescription
    {
        public override DamageType DamageType => DamageType.Emp;

        public EmpDamageDescription(IDamageLogger gunner, float damage) : base(gunner, damage, 1f)
        {
        }

        public float CalculateEmpDamage(float currentHealth, float empSusceptibility, float empResistivity,
            float damageFactor)
        {
            if (DamagePotential <= 0f)
            {
                return 0f;
            }

            float t = 0f;

            if (empSusceptibility > 0f)
            {
                float possibleDamage = DamagePotential * empSusceptibility;
                // For example, potential 100, susceptibility 0.5, health 20 and factor 2 give
                // possible 50 and fraction 20 / 2 / 50 = 0.2. Potential then drops by 10 plus
                // resistivity, and t = 50 × 0.2 × 2 = 20, exactly the health left. Potential may
                // go negative; the guard above then returns zero.
                float absorbedFraction = Mathf.Clamp01(currentHealth / damageFactor / possibleDamage);
                DamagePotential -= possibleDamage * absorbedFraction + empResistivity;
                t = possibleDamage * Mathf.Min(1f, absorbedFraction) * damageFactor;
            }
            else
            {
                DamagePotential -= empResistivity;
            }

            DamageHelp.DisplayDamageMarker(t.FloatToInt(), DamageType.Emp, DamageLogger.FactionId);
            return DamageHelp.AdjustDamage(t, DamageLogger.FactionId);
        }
    }
}
