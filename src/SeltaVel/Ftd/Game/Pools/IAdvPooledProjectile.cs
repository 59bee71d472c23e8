/*
 * A followable pooled projectile that exposes its impact state, a missile interaction toggle and a
 * setter for its gunner logger.
 */
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.GridCasts;

namespace SeltaVel.Ftd.Game.Pools
{
    public interface IAdvPooledProjectile : IProjectileFollow
    {
        ProjectileImpactState _pState { get; }

        bool InteractWithMissiles { get; set; }

        void SetGunner(IDamageLogger gunner);
    }
}
