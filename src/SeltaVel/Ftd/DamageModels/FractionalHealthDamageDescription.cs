/*
 * Describes damage that removes a fixed fraction of the target's current health: CalculateDamage
 * multiplies current health by DamagePotential, ignoring armour and position.
 */
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public class FractionalHealthDamageDescription : AbstractDamageDescription
    {
        public FractionalHealthDamageDescription(IDamageLogger gunner, float fraction) : base(gunner, fraction, 1f)
        {
        }

        public override DamageType DamageType => DamageType.Kinetic;

        /// <summary>
        /// Example: a DamagePotential of 0.25 against 200 health gives 50.
        /// </summary>
        public override float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            return currentHealth * DamagePotential;
        }
    }
}
