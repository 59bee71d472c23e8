/*
 * Base class for damage descriptions. Each one carries a damage budget (DamagePotential), an
 * armour-pierce value and the logger of whoever caused the damage. Subclasses supply the damage
 * type and may override CalculateDamage. SimpleCalculateDamage gives them a shared armour-based
 * calculation that spends the budget as it deals damage. CleanUp drops the logger reference.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public abstract class AbstractDamageDescription : IDamageDescription, ICleanUp
    {
        public abstract DamageType DamageType { get; }

        public float DamagePotential { get; set; }

        public float ArmourPierce { get; set; }

        public IDamageLogger DamageLogger { get; protected set; }

        public bool IsExplosion => false;

        protected AbstractDamageDescription(IDamageLogger gunner, float damagePotential, float armourPierce)
        {
            this.DamageLogger = gunner;
            // A null logger is only reported, and construction carries on. The damage methods
            // below read DamageLogger.FactionId.
            if (this.DamageLogger == null)
            {
                AdvLogger.LogWarning("Why is the gunner null", LogOptions.SendObjectSimpleDigest | LogOptions.ReverseOrder | LogOptions.StackTrace);
            }

            this.DamagePotential = damagePotential;
            this.ArmourPierce = armourPierce;
        }

        public virtual float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            // Without an override, no damage is dealt and DamagePotential is left untouched.
            return 0f;
        }

        protected float SimpleCalculateDamage(float armourClass, float currentHealth, DamageType type)
        {
            float reduction = DamageHelp.ArmourDamageReduction(armourClass, this.ArmourPierce);
            // Health divided by the reduction is the potential needed to finish the target. For
            // example, reduction 0.5, health 100 and potential 300 spends 200, deals 100 at a
            // modifier of 1, and leaves 100.
            float potentialUsed = Mathf.Min(currentHealth / reduction, this.DamagePotential);
            float adjustedDamage = DamageHelp.AdjustDamage(potentialUsed, this.DamageLogger.FactionId) * reduction;
            float damageDealt = System.Math.Min(adjustedDamage, currentHealth);
            this.DamagePotential -= potentialUsed;
            if (type != DamageType.Nothing)
            {
                DamageHelp.DisplayDamageMarker(damageDealt.FloatToInt(), type, this.DamageLogger.FactionId);
            }

            return damageDealt;
        }

        public virtual void CleanUp()
        {
            this.DamageLogger = null;
        }
    }
}
