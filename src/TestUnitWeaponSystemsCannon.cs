/*
 * Cannon weapon of the test unit: each update pops the next pattern and runs it through the base
 * coroutine with Fire as the shot action. Fire leads the target with the aiming module and
 * launches a pooled projectile with the pattern's stats scaled by the live difficulty factors,
 * colouring its trail by type.
 */
using System;
using SeltaVel.Core.Ballistics.External.AimingWithoutDrag;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Planets;
using UnityEngine;

public class TestUnitWeaponSystemsCannon : TestUnitWeaponSystemsBase
{
    public override void RunUpdate()
    {
        QualFiringPattern qualFiringPattern = this.FiringPattern.Pop(this.TestTime);
        if (qualFiringPattern != null)
        {
            base.StartCoroutine(this.StartFiringPattern(qualFiringPattern, new Action<QualFiringPattern>(this.Fire)));
        }
    }

    public void Fire(QualFiringPattern pattern)
    {
        float projectileSpeed = pattern.Velocity * this.iWeaponSystem.VelocityFactor;
        // The last-fire stamp is set even when aiming then finds no solution.
        base.TimeSinceFiring = 0f;
        Vector3 fireVelocity = Vector3.zero;
        AimingModule aimingModule = new AimingModule
        {
            TargetPosition = this.TargetPosition,
            FirePostPosition = this.FiringPoint,
            FirePostVelocity = fireVelocity,
            TargetVelocity = this.TargetVelocity,
            ProjectileVelocity = projectileSpeed
        };
        Vector3 aimDirection = aimingModule.CalculateAimDirection(Planet.i.World.Physics, true, true);
        // A zero aim direction ends the shot without spawning anything.
        if (aimDirection == Vector3.zero)
        {
            return;
        }
        Vector3 startPoint = this.FiringPoint;
        Vector3 launchVelocity = BoresightErrors.AdjustForAccuracy(aimDirection * projectileSpeed, pattern.Inaccuracy * this.iWeaponSystem.InaccuracyFactor) + fireVelocity;
        // The value passed before 20000 is the larger of scaled kinetic and scaled explosive
        // damage divided by 500, clamped to 0.2 to 1.5; for example 300 kinetic at factor 2 gives
        // 1.2.
        PooledCramProjectile pooledCramProjectile = Pooler.GetPool<CramProjectilePool>().ActivateHere(startPoint, launchVelocity, pattern.KineticDamage, pattern.ArmourPiercing, Mathf.Clamp(Mathf.Max(pattern.KineticDamage * this.iWeaponSystem.DamageFactor, pattern.ExplosiveDamage * this.iWeaponSystem.DamageFactor) / 500f, 0.2f, 1.5f), 20000f, false);
        // Trail time starts at 0.1, gains 1 if explosive and 1 more if scaled armour piercing
        // exceeds 2; for example AP 1.6 at factor 1.5 gives 2.4 and turns blue.
        float trailTime = 0.1f;
        if (pattern.ExplosiveDamage > 0f)
        {
            pooledCramProjectile.SetExplosiveStats(pattern.ExplosiveDamage * this.iWeaponSystem.DamageFactor, pattern.ExplosiveRadius);
            pooledCramProjectile.TrailWrapper.Color = Color.red;
            trailTime += 1f;
        }
        if (pattern.ArmourPiercing * this.iWeaponSystem.APFactor > 2f)
        {
            pooledCramProjectile.AddTrailColour(Color.blue);
            trailTime += 1f;
        }
        pooledCramProjectile.TrailWrapper.Time = trailTime;
        pooledCramProjectile.LifeTime = 20f;
        pooledCramProjectile.SetGunner(this.GunnerReward);
    }
}
