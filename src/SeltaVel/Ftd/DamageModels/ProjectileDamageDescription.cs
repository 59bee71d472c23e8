/*
 * Computes kinetic projectile damage. Each CalculateDamage call reduces DamagePotential by what
 * the hit used up, so a later call on the same instance works with what is left. Armour plus the
 * surrounding-component modifier, and the angle of incidence, scale the damage. A shot arriving
 * from air may ricochet, which cuts the damage dealt and the remaining potential to 75%.
 */
using System;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public class ProjectileDamageDescription : AbstractDamageDescription
    {
        public const float RICOCHET_DAMAGE_FACTOR = 0.75f;
        public const float RICOCHET_DAMAGE_LOSS_FACTOR = 0.75f;

        public ProjectileDamageDescription(IDamageLogger gunner, float damage, float armourPierce) : base(gunner,
            damage, armourPierce)
        {
        }

        public float ArmourClassModifierBasedOnSurroundingComponents { get; set; }

        public float AngleOfIncidenceDegrees { get; set; }

        public float AngleOfIncidenceRadians => AngleOfIncidenceDegrees * Mathf.Deg2Rad;

        public float PenetrationLength { get; set; }

        public BarrierCondition FromAir { get; set; }

        public bool Ricochet { get; private set; }

        public override DamageType DamageType => DamageType.Kinetic;

        /// <summary>
        /// Only checked when the hit would not destroy the target and the projectile came through
        /// air. The probability is |1 − cos θ| to the power 4·√(pierce / armour class). At 60° with
        /// equal pierce and armour this is 0.5⁴ = 0.0625.
        /// </summary>
        public void RicochetChance(float damageDone, float currentHealth, float armourClass)
        {
            if (damageDone < currentHealth && FromAir == BarrierCondition.Air)
            {
                var t = 1f - Mathf.Cos(this.AngleOfIncidenceRadians);
                float ricochetProbability = Mathf.Pow(Math.Abs(t), 4f * Mathf.Pow(this.ArmourPierce / armourClass, 0.5f));
                Ricochet = Aux.Rnd.NextFloat(0f, 1f) < ricochetProbability;
            }
        }

        public override float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            if (PenetrationLength == 0f)
            {
                PenetrationLength = 1f;
            }

            // With no potential left, nothing is dealt, and neither the ricochet check nor the
            // damage marker runs.
            if (DamagePotential == 0f)
            {
                return 0f;
            }

            float armourFactor = DamageHelp.ArmourDamageReduction(armourClass + ArmourClassModifierBasedOnSurroundingComponents, ArmourPierce);
            float angleFactor = Mathf.Cos(this.AngleOfIncidenceRadians);
            RicochetChance(DamagePotential * armourFactor * angleFactor, currentHealth, armourClass);
            float angledDamage = DamagePotential * angleFactor;
            float damageUsed = Mathf.Min(angledDamage, currentHealth / Mathf.Max(0.0001f, armourFactor));
            // Example: potential 100 at 60° (angle factor 0.5), armour factor 0.5 and 20 health
            // give angled damage 50 and used damage min(50, 40) = 40. Without a ricochet, 100 − 40
            // / 0.5 = 20 potential remains.
            DamagePotential = (!Ricochet) ? (DamagePotential - damageUsed / Mathf.Max(angleFactor, 0.0001f)) : ((DamagePotential - damageUsed) * 0.75f);
            if (DamagePotential < 1f)
            {
                DamagePotential = 0f;
            }

            // Not capped by health: in the example this is 50 × 0.5 = 25, while the marker shows
            // min(25, 20) = 20.
            float damageDealt = angledDamage * armourFactor * ((!Ricochet) ? 1f : 0.75f);
            DamageHelp.DisplayDamageMarker(Rounding.FloatToInt(Mathf.Min(damageDealt, currentHealth)), DamageType.Kinetic, DamageLogger.FactionId);
            return DamageHelp.AdjustDamage(damageDealt, DamageLogger.FactionId);
        }
    }
}
