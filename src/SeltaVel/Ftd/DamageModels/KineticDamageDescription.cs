namespace SeltaVel.Ftd.DamageModels
{
    using SeltaVel.Ftd.DamageLogging;
    using UnityEngine;

    /// <summary>
    /// Describes kinetic impact damage.
    /// </summary>
    public class KineticDamageDescription : AbstractDamageDescription
    {
        /// <summary>
        /// Specialises so that kinetic impacts always do crash damage.
        /// </summary>
        /// <param name="damage">The damage potential</param>
        /// <param name="gunner">The entity causing the damage</param>
        public KineticDamageDescription(IDamageLogger gunner, float damage) : base(gunner, damage, 1f)
        {
        }

        /// <summary>
        /// Specialises so that kinetic impacts always do crash damage.
        /// </summary>
        /// <param name="damage">The damage potential</param>
        /// <param name="gunner">The entity causing the damage</param>
        /// <param name="ap">The armour pierce</param>
        /// <param name="fromWeaponShot">True if the kinetic damage is coming from a bullet/shell/torpedo/etc.</param>
        public KineticDamageDescription(IDamageLogger gunner, float damage, float ap, bool fromWeaponShot = false) : base(gunner, damage, ap)
        {
            this.FromWeaponShot = fromWeaponShot;
        }

        public override DamageType DamageType => DamageType.Kinetic;

        /// <summary>
        /// True if the kinetic damage is coming from a bullet/shell/torpedo/etc.
        /// </summary>
        public bool FromWeaponShot { get; }

        public override float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            // Always uses the crash rule for armour reduction, even when FromWeaponShot is true.
            return this.SimpleCalculateDamage(armourClass, currentHealth, DamageType.Crash);
        }
    }
}
