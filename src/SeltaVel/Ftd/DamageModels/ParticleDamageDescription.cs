/*
 * Reports particle damage, and CalculateDamage delegates to the shared SimpleCalculateDamage with
 * the Particle type; only armour class and current health affect the result.
 */
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public class ParticleDamageDescription : AbstractDamageDescription
    {
        public ParticleDamageDescription(IDamageLogger gunner, float damage, float ap) : base(gunner, damage, ap)
        {
        }

        public override DamageType DamageType => DamageType.Particle;

        public override float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            return this.SimpleCalculateDamage(armourClass, currentHealth, DamageType.Particle);
        }
    }
}
