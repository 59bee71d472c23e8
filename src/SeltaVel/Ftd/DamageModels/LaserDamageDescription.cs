/*
 * Reports laser damage, and CalculateDamage delegates to the shared SimpleCalculateDamage with the
 * Laser type, so armour class and current health decide the result while position is ignored.
 */
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public class LaserDamageDescription : AbstractDamageDescription
    {
        public LaserDamageDescription(IDamageLogger gunner, float damage, float armourPierce) : base(gunner, damage, armourPierce)
        {
        }

        public override DamageType DamageType => DamageType.Laser;

        public override float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            return this.SimpleCalculateDamage(armourClass, currentHealth, DamageType.Laser);
        }
    }
}
