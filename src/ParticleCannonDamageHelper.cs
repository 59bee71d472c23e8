/*
 * Static helpers that turn a computed damage amount into an effect on a grid-cast hit. There is
 * one helper each for EMP, thump, explosive and piercing damage. EMP registers an EMP source at
 * the hit block, thump applies kinetic damage with ImpactAp, and explosive raises an explosion at
 * a cell found from the hit. Piercing carries one damage description through a list of hits and is
 * the only helper that returns what is left.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.GridCasts;
using System.Collections.Generic;
using UnityEngine;

public class ParticleCannonDamageHelper
{
    public static void ApplyEmpDamage(IDamageLogger GR, GridCastHit hit, float damage)
    {
        hit.ConstructInvolved.EmpRestricted.NewEmpSource(hit.BlockHit.LocalPosition, damage, GR);
    }

    public static void ApplyThumpDamage(IDamageLogger GR, GridCastHit hit, float damage)
    {
        KineticDamageDescription descr = new KineticDamageDescription(GR, damage, ParticleCannonConstants.ImpactAp);
        hit.ConstructInvolved.CollisionsRestricted.ApplyDamageBlock(descr, hit.BlockHit);
    }

    public static void ApplyExplosiveDamage(IDamageLogger GR, GridCastHit hit, float damage)
    {
        Vector3i localPosition = hit.FindLocalCellForExplosion();
        // The explosion radius is derived from the damage amount. The chosen local cell is
        // converted to a global position for the explosion centre.
        ExplosionDamageDescription descr = new ExplosionDamageDescription(GR, damage, PayloadDerivedValues.GetExplosionRadius(damage), hit.ConstructInvolved.SafeLocalToGlobal(localPosition), true);

        // The main-construct fields are filled only when the construct hit is the main one.
        if (hit.ConstructInvolved.IsMain)
        {
            descr.MainConstruct = hit.ConstructInvolved;
            descr.MainConstructCell = localPosition;
        }

        ExplosionCreator.Explosion(hit.ConstructInvolved.iMain, descr);

    }


    public static float ApplyPiercingDamage(IDamageLogger GR, List<GridCastHit> hits, float damage)
    {
        // One description object is passed to every hit in order. Whatever DamagePotential
        // ApplyDamage leaves on it carries over to the next hit.
        ParticleDamageDescription descr = new ParticleDamageDescription(GR, damage, ParticleCannonConstants.PiercingAp);

        foreach (GridCastHit hit in hits)
        {
            // Hits with no damageable object are skipped by the null-conditional call and leave
            // the potential untouched.
            hit.DamageableObject?.ApplyDamage(descr);
            
            // The loop stops once the potential is 1 or less. With an empty list, the full
            // starting damage is returned.
            if (descr.DamagePotential <= 1)
            {
                break;
            }
        }

        return descr.DamagePotential;
    }
}
