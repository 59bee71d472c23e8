/*
 * Carries one explosion's damage to a single damageable target as a callback. Enqueue hands it to
 * the main thread, where Do passes the callback itself to the target's ApplyDamage as the damage
 * description. Its CalculateDamage scales the force by armour class and difficulty and caps the
 * result at the target's health, without spending DamagePotential.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.PlayerProfiles;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public struct ApplyDamageCallback : ICallback, IDamageDescription
    {
        private readonly IDamageable _damageable;

        private readonly Vector3 _position;

        private readonly float _radius;

        public float DamagePotential { get; set; }

        public SeltaVel.Ftd.DamageLogging.IDamageLogger DamageLogger { get; }

        public float ArmourPierce { get; set; }

        public DamageType DamageType => DamageType.Kinetic;

        public bool IsExplosion => true;

        public ApplyDamageCallback(IDamageable damageable, Vector3 position, float radius, float force, SeltaVel.Ftd.DamageLogging.IDamageLogger gunner)
        {
            this._damageable = damageable;
            this._position = position;
            this._radius = radius;
            this.DamagePotential = force;
            this.DamageLogger = gunner;
            this.ArmourPierce = 1f;
        }

        public void Enqueue()
        {
            // Only instances whose network type is not Client queue the damage. Force callbacks
            // queued alongside this one have no such check.
            if (Net.NetworkType != NetworkType.Client)
            {
                GameEvents.Callbacks.DispatchToMainThread(this);
            }
        }

        public void Do()
        {
            this._damageable.ApplyDamage(this);
        }

        public float CalculateDamage(float armourClass, float currentHealth, Vector3 position)
        {
            // For example, potential 500 against armour class 5 gives 500 × 0.2 = 100 at a
            // modifier of 1, cut to 60 if only 60 health remains. The marker is shown as
            // Explosive, although DamageType reports Kinetic.
            float reductionFactor = ExplosionDamageDescription.ArmourClassExplosiveDamageReductionFactor(armourClass);
            float damage = this.DamagePotential * reductionFactor;
            damage *= DamageHelp.DifficultyDamageModifier(this.DamageLogger.FactionId);
            damage = Mathf.Min(currentHealth, damage);
            DamageHelp.DisplayDamageMarker((int)damage, DamageType.Explosive, this.DamageLogger.FactionId);
            return damage;
        }
    }
}
