/*
 * Declares a liveness check and the full projectile contract. That contract combines following,
 * transforming and damageable behaviour with size, health, armour, velocity, type, firing time and
 * id.
 */
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
    public interface IProjectileAlive
    {
        bool IsActive { get; }
    }

    public interface IProjectile : IProjectileFollow, ITransformer, IDamageable, IProjectileAlive
    {
        /// <summary>
        /// IProjectileFollow and IProjectileAlive both declare this too, and one implicit
        /// implementation member satisfies all three.
        /// </summary>
        bool IsActive { get; }

        float Length { get; }

        float Diameter { get; }

        float DefenseDamageLocked { get; set; }
        
        float InterceptorDamageTaken { get; set; }

        float Health { get; }

        float Armor { get; }

        Vector3 Velocity { get; }
        
        enumProjectileType ProjectileType { get; }

        GameTime TimeOfFiring { get; }

        int UniqueId { get; }
    }
}
