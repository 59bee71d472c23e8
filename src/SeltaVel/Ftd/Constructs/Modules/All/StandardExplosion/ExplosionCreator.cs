/*
 * Entry points for triggering explosions. Each scales damage by the underwater factor for the
 * blast height and gives each targeted main construct its own copy of the description plus a
 * regulated force. Each then calls ExplodeNearbyObjects. The block overload targets only that
 * block's main construct, unless the block is null or destroyed or the radius exceeds 3; in those
 * cases it uses the search over all constructs.
 */
using SeltaVel.Ftd.DamageModels;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
    public static class ExplosionCreator
    {
        /// <summary>
        /// Create an explosion on a construct
        /// </summary>
        public static void Explosion(IAllConstructBlock C, ExplosionDamageDescription DD)
        {
            if (C == null || C.Destroyed || DD.Radius > 3) //we should check a little bit farther from the explosion 
            {
                Explosion(DD);
            }
            else
            {
                DD.DamagePotential *= PayloadDerivedValues.GetUnderwaterHeDamageFactor(DD.Position.y);

                ExplosionOnMainConstruct(C.iMain, DD);

                ExplosionExtras.ExplodeNearbyObjects(DD.Position, DD.DamagePotential, DD.Radius, DD.DamageLogger, DD.DamageMissiles);
            }
        }

        /// <summary>
        /// Create an explosion anywhere on any construct
        /// </summary>
        public static void Explosion(ExplosionDamageDescription DD)
        {
            DD.DamagePotential *= PayloadDerivedValues.GetUnderwaterHeDamageFactor(DD.Position.y);

            foreach (MainConstruct MC in StaticConstructablesManager.constructables)
            {
                // The source construct always receives the blast; others do only when their
                // bounding box, grown by the radius rounded up, contains the position. Example:
                // radius 2.3 gives a margin of 3.
                if (MC == DD.MainConstruct || MC.AABB.Contains(DD.Position, Mathf.CeilToInt(DD.Radius)))
                {
                    ExplosionOnMainConstruct(MC, DD);
                }
            }

            ExplosionExtras.ExplodeNearbyObjects(DD.Position, DD.DamagePotential, DD.Radius, DD.DamageLogger, DD.DamageMissiles);
        }

        private static void ExplosionOnMainConstruct(IMainConstructBlock mainConstruct, ExplosionDamageDescription DD)
        {
            // A deep copy per construct keeps per-construct edits such as ArrayPositionCache from
            // leaking between constructs.
            mainConstruct.ExplosionsRestricted.Explosion(DD.DeepCopy());

            new ApplyRegulatedForceCallback(mainConstruct.PlatformPhysicsRestricted.ExplosionRegulator, DD.Position, DD.Radius, DD.DamagePotential * StaticPhysics.explosionDamageToForceFactor).Enqueue();
        }
    }
}
