/*
 * Declares the casting step for a projectile. CastMe is given its impact state, settable
 * transform, new and current positions, direction, distance and velocity, and returns what the
 * projectile should do next.
 */
using System;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
    public interface IProjectileCastingSystem
    {
        bool InteractWithMissilesAndCrams { get; set; }

        /// <summary>
        /// A callback that takes a position getter, two vectors and the grid hit, and returns a
        /// bool.
        /// </summary>
        Func<Func<Vector3>, Vector3, Vector3, GridCastHit, bool> fnInertialFusing { get; set; }

        ProjectileDamage DamageSystem { get; set; }

        ProjectileUpdateType CastMe(
            ProjectileImpactState pState,
            ISettablePositionAndRotation myTransform,
            Vector3 newPosition,
            Vector3 currentPosition,
            Vector3 normalisedDirection,
            float distance,
            Vector3 velocity);

        void Reset();
    }
}
