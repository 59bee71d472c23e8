/*
 * Shared formulas for advanced cannon shells. Many helpers scale a base constant by
 * VolumeToModifier, which compares a volume with that of a standard module of diameter
 * ModuleStandardDiameter, so a standard module yields modifier 1. Barrel-length helpers compare a
 * barrel with an optimal length derived from propellant count, diameter or shell length. The
 * clipped-shell helpers sum payload values over a list of shells and scale them by a factor from
 * GetDiameterClipExplosionFactor. EjectShellList launches shells from the projectile pool.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;
using Object = UnityEngine.Object;
using SeltaVel.Core.Pooling;

public static class ShellConstants
{
    public const int ClippedShellExplosionMaxFrags = 10;
    public static int VolumeAndSpeedToSplashSize(float volume, float speed)
    {
        // Example: a standard-volume module (modifier 1) at speed 250 gives RoundToInt(25) = 25.
        return Mathf.RoundToInt(VolumeToModifier(volume) * speed / 10f);
    }

    public static Vector2 TemperatureIncreaseForPropellantBurn(float propellantVolume)
    {
        var volumeModifier = VolumeToModifier(propellantVolume);
        return new Vector2(500 * volumeModifier, 1 * volumeModifier);
    }

    public static float ModuleStandardVolume
    {
        get
        {
            // Same formula as ModuleVolume applied to ModuleStandardDiameter: 0.5 gives π·0.125/4
            // ≈ 0.098.
            var standardRadius = ModuleStandardDiameter;
            return Mathf.PI * standardRadius * standardRadius * standardRadius / 4;
        }
    }

    public static float FragVelocity = 60f;
    /// <summary>
    /// These are mutable statics: changing ModuleStandardDiameter changes ModuleStandardVolume and
    /// with it every volume modifier.
    /// </summary>
    public static float ModuleStandardDiameter = 0.5f;

    public static float GetFlareAccuracyImprovement(float timeSinceFlare, float flareSpeed, float speed)
    {
        // timeFactor falls linearly from FlareAccuracyBoost at time 0 to 0 at time 15 and stays 0
        // after. For example, time 5, flare speed 100 and speed 200 give 1 + (2/3·boost)·0.5 = 1 +
        // boost/3.
        var timeFactor = AdvCannonConstants.FlareAccuracyBoost * Mathf.Max(0, 15f - timeSinceFlare) / 15f;
        var speedFactor = Mathf.Min(flareSpeed, speed) / Mathf.Max(flareSpeed, speed); // between 0 and 1 where 1 is the best%

        return 1 + (timeFactor * speedFactor);
    }

    public static float ModuleVolume(float diameter)
    {
        return Mathf.PI * diameter * diameter * diameter / 4;
    }

    public static float PropellantBurnForBarrelLength(float barrelLength, float propellantCount, float diameter)
    {
        // Fraction of propellant burned, capped at 1. Example: 4 propellant at diameter 1 has an
        // optimum of 4·1·2.2 = 8.8, so a 4.4 barrel gives 0.5 and any barrel of 8.8 or more gives
        // 1.
        return Mathf.Clamp01(barrelLength / OptimalBarrelLengthForPropellantLength(propellantCount, diameter));
    }
    public static float OptimalBarrelLengthForPropellantLength(float propellantCount, float diameter)
    {
        return propellantCount * Mathf.Pow(diameter, 0.55f) * 2.2f;
    }

    public static float BarrelLengthAccuracyFactor(float shellLength, float barrelLength)
    {
        var optimalBarrelLength = OptimalBarrelLengthForShellLength(shellLength);
        // This factor is not clamped, so barrels past the optimum give more than 1. Shell length 1
        // has optimum 4: a barrel of 4 gives 1 and a barrel of 8 gives 2^0.4 ≈ 1.32.
        return Mathf.Pow(barrelLength / optimalBarrelLength, 0.4f);
    }
    public static float OptimalBarrelLengthForShellLength(float shellLength)
    {
        return Mathf.Pow(shellLength, 0.75f) * 4;
    }

    public static float EmpDamageForWarheads(float warheadVolume, float warheadCount)
    {
        // This and the following damage and smoke helpers share one form, VolumeToModifier(volume)
        // × count × a base constant, so doubling the count doubles the result.
        return VolumeToModifier(warheadVolume) * warheadCount * AdvCannonConstants.BaseEmpDamage;
    }

    public static float SmokeAmountFromVolume(float warheadVolume, float warheadCount)
    {
        return VolumeToModifier(warheadVolume) * warheadCount * LaserConstants.APSSmokeAmount;
    }

    public static float ExplosiveDamageFromExplosiveMaterialVolume(float warheadVolume, float warheadCount)
    {
        return VolumeToModifier(warheadVolume) * warheadCount * AdvCannonConstants.BaseExplosiveDamage;
    }

    public static float FlakExplosiveDamageFromExplosiveMaterialVolume(float warheadVolume, float warheadCount)
    {
        return VolumeToModifier(warheadVolume) * warheadCount * AdvCannonConstants.BaseFlakDamage;
    }

    public static float PowderExplosiveDamageFromExplosiveMaterialVolume(float powderVolume, float powderCount)
    {
        return VolumeToModifier(powderVolume) * powderCount * AdvCannonConstants.BasePowderDamage;
    }

    public static float TotalFragDamageFromFragVolume(float warheadVolume, float warheadCount)
    {
        return VolumeToModifier(warheadVolume) * warheadCount * AdvCannonConstants.BaseFragDamage;
    }

    public static float VolumeToModifier(float volume)
    {
        // Equals 1 at ModuleStandardVolume; VolumeToWeakModifier below differs only in its
        // exponent.
        return Mathf.Pow(volume / ModuleStandardVolume, AdvCannonConstants.VolumeModifierExponent);
    }

    public static float VolumeToWeakModifier(float volume)
    {
        return Mathf.Pow(volume / ModuleStandardVolume, AdvCannonConstants.VolumeWeakModifierExponent);
    }

    public static float MuzzleFlashLength(float volumeOfPropellant)
    {
        // Example: 32 times the standard volume gives 32^0.4 = 4, so a length of 60.
        return Mathf.Pow(volumeOfPropellant / ModuleStandardVolume, 0.4f) * 15f;
    }

    public static void EjectShellList(List<ShellModel> shells, Vector3 p, Vector3 direction, float speed, IDamageLogger gunner,IAllConstructBlock C)
    {
        if ((shells != null) && (shells.Count > 0))
        {
            // All shells share this velocity, the launch direction times speed plus the
            // construct's own velocity, before each gets its own random offset.
            var calcVelocity = direction * speed + C.iMain.PartPhysicsRestricted.iVelocities.VelocityVector;
            foreach (var clippedShell in shells)
            {
                if (clippedShell == null) continue;

                // Shells carrying a safety ejection defuse part are destroyed instead of launched.
                if (clippedShell.PartsAndMesh.ShellParts.Any(j => j.Type == ShellModuleType.SafetyEjectionDefuse))
                {
                    clippedShell.PartsAndMesh.ShellDestroyed();
                    continue;
                }
                var delta = new Vector3(Random.Range(-15f, 15f), Random.Range(-15f, 15f), Random.Range(-15f, 15f));// half a second width seems high, but the odd barrel will still explode without this, especially fixed ones.

                var i = Pooler.GetPool<AdvProjectilePool>().ActivateHere(p, calcVelocity + delta, clippedShell, C.iMain.NetworkViewId);
                // The pool may return null, in which case the shell is skipped and no gunner is
                // set.
                if (i == null) { continue; }
                i.SetGunner(gunner);
            }
        }
    }

    public static float GetDiameterClipExplosionFactor(float diameter)
    {
        // Example: diameter 0.5 gives 0.5^0.9 ≈ 0.54.
        return Mathf.Pow(diameter, 0.9f);  
    }

    public static float GetClippedShellExplosiveDamage(List<ShellModel> shells, float diameterFactor)
    {
        // Ratio that converts frag-equivalent values into explosive damage units.
        var fragToHe = AdvCannonConstants.BaseExplosiveDamage/AdvCannonConstants.BaseFragDamage;
        
        const float reduceByFactor = 0.5f;
        
        // Reverted explosive damage and the three frag-equivalent terms are halved. Flak and
        // powder damage are summed at full value. The total is then multiplied by diameterFactor
        // and passed through GetScaledExplosionDamage.
        var revertedExplosives = reduceByFactor * shells.Sum(t => PayloadDerivedValues.GetRevertedExplosionDamage(t.ExplosiveCharges.GetExplosionDamage()));
        var squashHeFrags = reduceByFactor * shells.Sum(t => t.ExplosiveCharges.SquashFragEquivalent * fragToHe);
        var shapedChargeFrags = reduceByFactor * shells.Sum(t => t.ExplosiveCharges.ShapedChargeFragEquivalent * fragToHe);
        var shapedChargeSecondaryFrags = reduceByFactor * shells.Sum(t => t.ExplosiveCharges.ShapedChargeSecondaryFragEquivalent * fragToHe);
        var flakExplosives = shells.Sum(t => t.ExplosiveCharges.GetFlakExplosionDamage());
        var powderExplosives = shells.Sum(t => t.ExplosiveCharges.GetPowderExplosionDamage());
        var damage = PayloadDerivedValues.GetScaledExplosionDamage(diameterFactor *
                                                                   (revertedExplosives + flakExplosives + powderExplosives + squashHeFrags + shapedChargeFrags + shapedChargeSecondaryFrags));
        return damage;
    }

    public static int GetClippedShellFragCount(List<ShellModel> shells)
    {
        return shells.Sum(t => t.ExplosiveCharges.GetFragCount());
    }

    public static float GetClippedShellEmpDamage(List<ShellModel> shells, float diameterFactor)
    {
        return diameterFactor * shells.Sum(t => t.ExplosiveCharges.GetEmpDamage());
    }

    public static float GetClippedShellFragDamage(int fragCount, int mergedFragCount, List<ShellModel> shells, float diameterFactor)
    {
        // shells must be non-empty, since LINQ Max throws on an empty sequence. Only the strongest
        // shell's frag damage is used, scaled by diameterFactor, then merged and cut to 35%.
        var maxFrag = diameterFactor * shells.Max(t => t.ExplosiveCharges.GetFragDamage());
        return 0.35f * FragGenerator.GetMergedDamage(fragCount, mergedFragCount, maxFrag);
    }
}
