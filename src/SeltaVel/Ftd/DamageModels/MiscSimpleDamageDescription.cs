/*
 * Reports itself as Kinetic but calculates through SimpleCalculateDamage with DamageType.None, so
 * that calculation receives no specific damage type; position is ignored.
 */
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public class MiscSimpleDamageDescription : AbstractDamageDescription
    {
        public MiscSimpleDamageDescription(IDamageLogger gunner, float damage, float armourPierce) : base(gunner, damage,
            armourPierce)
        {
        }

        public override DamageType DamageType => DamageType.Kinetic;

        public override float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            return this.SimpleCalculateDamage(armourClass, currentHealth, DamageType.None);
        }
    }
}
