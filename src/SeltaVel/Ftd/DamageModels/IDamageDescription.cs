/*
 * Declares damage types and a description of one hit. The description carries the type, logger,
 * armour pierce and damage potential, and computes damage from armour class, current health and
 * position.
 */
using SeltaVel.Ftd.DamageLogging;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public enum DamageType
    {
        None,
        Kinetic,
        Explosive,
        Emp,
        Laser,
        Crash,
        Particle,
        /// <summary>
        /// An alias with the same value as None.
        /// </summary>
        Nothing = None
    }

    public interface IDamageDescription
    {
        DamageType DamageType { get; }

        IDamageLogger DamageLogger { get; }

        bool IsExplosion { get; }

        float ArmourPierce { get; set; }

        float DamagePotential { get; set; }

        float CalculateDamage(float armourClass, float currentHealth, Vector3 position);
    }
}
