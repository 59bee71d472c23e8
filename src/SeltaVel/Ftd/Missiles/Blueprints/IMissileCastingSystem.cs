/*
 * Casts from a position along a direction over a range.
 */
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
    public interface IMissileCastingSystem
    {
        GridCastReturn Cast(Vector3 position, Vector3 direction, float range);
    }
}
