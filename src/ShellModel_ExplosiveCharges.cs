/*
 * Works out a shell's explosive effects once, in the constructor, from its parts, part parameters,
 * propellant module volume and diameter, and stores them in fields that the getters return. An
 * explosive modifier, set from sabot, water-penetrator and shield-buster parts before any other
 * derivation runs, scales most results. Squash, shaped-charge and fragmentation values include it
 * when they are derived, while the EMP, explosion and flak getters apply it when read. Powder and
 * smoke do not use it. Several derivations walk the shell parts nose first and let the HE warheads
 * right behind a special head feed that head, and the basic explosion counts only the share of
 * those warheads the head did not take.
 */
using System.Linq;
using SeltaVel.Ftd.AdvancedCannons;
using UnityEngine;

public class ShellModel_ExplosiveCharges : IShellModel_ExplosiveCharges
{
    private IShellModelForSubClasses _shell;

    // High-Explosive Statistics
    private float _explosiveModifier = 1f;
    private float _empDamage = 0f;
    private float _shieldDisruption = 1;
    private float _explosiveDamage = 0f;
    private float _explosiveRadius = 0f;
    private int _fragCount = 0;
    private float _fragDamage = 0f;
    private float _fragAngle = 0f;
    private float _fragOffset = 0f;
    private float _smokeAmount;

    private float _highEnergyFragDamage;
    private int _highEnergyParticulateCount;
    private float _highEnergyPenetrationPerAc;

    private float _highEnergyFragDamageSecondary;
    private int _highEnergyParticulateCountSecondary;
    private float _highEnergyPenetrationPerAcSecondary;


    private float _thumpDamage;
    private float _spallingDamagePotential;
    private float _flakRadius;
    private float _flakDamage;
    private float _powderDamage;


    public ShellModel_ExplosiveCharges(IShellModelForSubClasses shell)
    {
        _shell = shell;

        // A sabot part gives 0.25; otherwise a water penetrator gives 0.75; otherwise 1. A shield
        // buster then halves the value, so sabot plus shield buster gives 0.125.
        if (_shell.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.SabotHead || t.Type == ShellModuleType.SabotWarhead))
            _explosiveModifier = .25f;
        else if (_shell.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.WaterPenetrator))
            _explosiveModifier = .75f;
        else
            _explosiveModifier = 1f;

        if (_shell.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.ShieldBuster))
            _explosiveModifier *= 0.5f;

        // Must run after _explosiveModifier is set, because DeriveEmpStats reads it through
        // GetEmpDamage.
        DeriveStatistics();
    }

    private void DeriveStatistics()
    {
        DeriveSqashPotential();
        DeriveHighEnergyPotential();
        DeriveHighEnergyPotentialSecondary();
        DeriveBasicExplosionStats();
        DeriveFragmentationStats();
        DeriveEmpStats();
        DeriveFlakStats();
        DerivePowderStats();
        DeriveSmokeStats();
    }

    public float GetSmokeAmount()
    {
        return _smokeAmount;
    }

    private void DeriveSmokeStats()
    {
        // Shells with a diameter below 0.195 make no smoke, whatever warheads they carry.
        if (_shell.Diameter < 0.195f)
        {
            _smokeAmount = 0;
        }
        else
        {
            int count = _shell.PartsAndMesh.ShellParts.Count(t => t.Type == ShellModuleType.SmokeWarhead);
            _smokeAmount = ShellConstants.SmokeAmountFromVolume(_shell.Propellant.ModuleVolume, count);
        }
    }

    private void DeriveEmpStats()
    {
        var v = _shell.Propellant.ModuleVolume;
        // EMP warheads, EMP heads and shield busters all count toward the same EMP total.
        var c = _shell.PartsAndMesh.ShellParts.Count(t => t.Type == ShellModuleType.EmpWarhead || t.Type == ShellModuleType.EmpHead || t.Type == ShellModuleType.ShieldBuster);

        _empDamage = ShellConstants.EmpDamageForWarheads(v, c);

        // Disruption changes only when the last shell part is a shield buster. The multiplier is
        // max(0, 1 - modified EMP / ShieldMaxDisruptionEMP). For example, EMP at half the maximum
        // gives 0.5, and EMP at or above the maximum gives 0.
        if (_empDamage > 0 && _shell.PartsAndMesh.ShellParts.Last().Type == ShellModuleType.ShieldBuster)
            _shieldDisruption = Mathf.Max(0, 1f - GetEmpDamage() / AdvCannonConstants.ShieldMaxDisruptionEMP);
    }

    public float GetEmpDamage()
    {
        return _empDamage * _explosiveModifier;
    }

    public float GetShieldDisruptionMultiplier()
    {
        return _shieldDisruption;
    }



    public float SquashFragEquivalent { get; private set; }
    public float ShapedChargeFragEquivalent { get; private set; }
    public float ShapedChargeSecondaryFragEquivalent { get; private set; }

    /// <summary>
    /// Counts only when the nose part is a ShapedHead. The head adds 0.8, and each HE warhead
    /// directly behind it adds its HeContributionToSpecialHead until the first other part. For
    /// example, ShapedHead, HE(0.4), HE(0.4), Frag gives 0.8 + 0.4 + 0.4 = 1.6. Without a shaped
    /// head, c stays 0 and coe stays 1.
    /// </summary>
    private void DeriveHighEnergyPotential()
    {
        float c = 0;
        float coe = 1;

        if (_shell.PartsAndMesh.ShellPartsCount > 0 && _shell.PartParams.ShellParametersNoseFirst[0].Type == ShellModuleType.ShapedHead)
        {
            coe = _shell.PartParams.ShellParametersNoseFirst[0].ShapedChargePenetrationCoefficient;
            c += 0.8f;

            for (int i = 1; i < _shell.PartParams.ShellPartCount; i++)
            {
                ShellModuleParams p = _shell.PartParams.ShellParametersNoseFirst[i];
                if (p.Type == ShellModuleType.HeWarhead)
                {
                    c += p.HeContributionToSpecialHead;
                }
                else
                {
                    break;
                }
            }
        }

        float vol = _shell.Propellant.ModuleVolume;
        ShapedChargeFragEquivalent = ShellConstants.TotalFragDamageFromFragVolume(vol, c) * _explosiveModifier;
        // Dividing by the square root of the head's coefficient means a coefficient of 4 halves
        // the damage.
        _highEnergyFragDamage = ShapedChargeFragEquivalent * SharedWeaponConstants.HeatFragFraction / Mathf.Sqrt(coe);
        _highEnergyParticulateCount = PayloadDerivedValues.GetFragmentCount(_highEnergyFragDamage);
        _highEnergyPenetrationPerAc = PayloadDerivedValues.GetHeatPenMetric(_highEnergyFragDamage, coe);
    }

    public float GetHighEnergyFragDamage()
    {
        return _highEnergyFragDamage;
    }

    public float GetHighEnergyPenetrationPerAc()
    {
        return _highEnergyPenetrationPerAc;
    }

    public int GetHighEnergyParticulateCount()
    {
        return _highEnergyParticulateCount;
    }


    /// <summary>
    /// Starts from index 1, so the nose part is skipped. Each ShapedChargeSecondary adds 0.8 and
    /// sets coe, so the last one found sets it. HE warheads add their contribution only once a
    /// secondary has been seen. The first other part after a secondary ends the scan, and other
    /// parts before any secondary are passed over.
    /// </summary>
    private void DeriveHighEnergyPotentialSecondary()
    {
        float c = 0;
        bool isTwo = false;
        float coe = 1;

        for (int i = 1; i < _shell.PartParams.ShellPartCount; i++)
        {
            ShellModuleParams p = _shell.PartParams.ShellParametersNoseFirst[i];
            if (p.Type == ShellModuleType.ShapedChargeSecondary)
            {
                isTwo = true;
                c += 0.8f;
                coe = p.ShapedChargePenetrationCoefficient;
            }
            else if (p.Type == ShellModuleType.HeWarhead)
            {
                if (isTwo)
                {
                    c += p.HeContributionToSpecialHead;
                }
            }
            else
            {
                if (isTwo)
                    break;
            }
        }

        float vol = _shell.Propellant.ModuleVolume;
        // The total is scaled by 0.8 again, so a c of 1.2 becomes 0.96.
        float cc = c * 0.8f;
        ShapedChargeSecondaryFragEquivalent = ShellConstants.TotalFragDamageFromFragVolume(vol, cc) * _explosiveModifier;
        _highEnergyFragDamageSecondary = ShapedChargeSecondaryFragEquivalent * SharedWeaponConstants.HeatFragFraction / Mathf.Sqrt(coe);
        _highEnergyParticulateCountSecondary = PayloadDerivedValues.GetFragmentCount(_highEnergyFragDamageSecondary);
        _highEnergyPenetrationPerAcSecondary = PayloadDerivedValues.GetHeatPenMetric(_highEnergyFragDamageSecondary, coe);
    }

    public float GetHighEnergyFragDamageFromSecondaryWarhead()
    {
        return _highEnergyFragDamageSecondary;
    }

    public float GetHighEnergyPenetrationPerAcFromSecondaryWarhead()
    {
        return _highEnergyPenetrationPerAcSecondary;
    }

    public int GetHighEnergyParticulateCountFromSecondaryWarhead()
    {
        return _highEnergyParticulateCountSecondary;
    }



    /// <summary>
    /// The same head-plus-HE chain as the shaped head, but for a SquashHead nose and with no
    /// penetration coefficient. The result feeds spalling and thump damage.
    /// </summary>
    private void DeriveSqashPotential()
    {
        float c = 0;

        if (_shell.PartsAndMesh.ShellPartsCount > 0 && _shell.PartParams.ShellParametersNoseFirst[0].Type == ShellModuleType.SquashHead)
        {
            c += 0.8f;

            for (int i = 1; i < _shell.PartParams.ShellPartCount; i++)
            {
                ShellModuleParams p = _shell.PartParams.ShellParametersNoseFirst[i];
                if (p.Type == ShellModuleType.HeWarhead)
                {
                    c += p.HeContributionToSpecialHead;
                }
                else
                {
                    break;
                }
            }
        }

        float vol = _shell.Propellant.ModuleVolume;
        SquashFragEquivalent = ShellConstants.TotalFragDamageFromFragVolume(vol, c) * _explosiveModifier;
        _spallingDamagePotential = PayloadDerivedValues.GetHeshSpallingDamagePotential(SquashFragEquivalent);
        _thumpDamage = PayloadDerivedValues.GetHeshThumpDamage(SquashFragEquivalent);
    }

    public float GetSpallingDamagePotential()
    {
        return _spallingDamagePotential;
    }

    public float GetThumpDamage()
    {
        return _thumpDamage;
    }


    /// <summary>
    /// An HE head counts 1, and each shaped, squash or secondary head counts 0.2. An HE warhead
    /// counts 1, or 1 minus its contribution while it follows such a head with only HE warheads in
    /// between. Any other part adds nothing and ends that run. For example, SquashHead, HE(0.4),
    /// HE(0.4) gives 0.2 + 0.6 + 0.6 = 1.4.
    /// </summary>
    private void DeriveBasicExplosionStats()
    {
        float c = 0;
        bool isShape = false;
        for (int i = 0; i < _shell.PartParams.ShellPartCount; i++)
        {
            ShellModuleParams p = _shell.PartParams.ShellParametersNoseFirst[i];

            if (p.Type != ShellModuleType.HeWarhead)
            {
                isShape = (p.Type == ShellModuleType.ShapedHead || p.Type == ShellModuleType.SquashHead
                           || p.Type == ShellModuleType.ShapedChargeSecondary);

                if (isShape)
                {
                    c += .2f;
                }
                else if (p.Type == ShellModuleType.HeHead)
                {
                    c += 1;
                }
            }
            else
            {
                c += isShape ? (1 - p.HeContributionToSpecialHead) : 1;
            }
        }

        _explosiveDamage = PayloadDerivedValues.GetScaledExplosionDamage(ShellConstants.ExplosiveDamageFromExplosiveMaterialVolume(_shell.Propellant.ModuleVolume, c));
        _explosiveRadius = PayloadDerivedValues.GetExplosionRadius(_explosiveDamage);
    }

    public float GetExplosionDamage()
    {
        // Damage grows linearly with DamageMultiplier and radius with its square root, so a
        // multiplier of 4 gives 4 times the damage and twice the radius.
        return _shell.DamageMultiplier * _explosiveDamage * _explosiveModifier;
    }

    public float GetExplosionRadius()
    {
        return Mathf.Sqrt(_shell.DamageMultiplier) * _explosiveRadius * _explosiveModifier;
    }

    /// <summary>
    /// Counts both frag warheads and frag heads, and averages their cone and offset angles; for
    /// example, cones of 60 and 30 average to 45. With none, every frag field stays zero. Damage
    /// per fragment is the total damage divided by the fragment count.
    /// </summary>
    private void DeriveFragmentationStats()
    {
        int count = 0;
        float coneAngle = 0;
        float offsetAngle = 0;

        foreach (var p in _shell.PartParams.Parameters)
        {
            if (p.Type != ShellModuleType.FragWarhead && p.Type != ShellModuleType.FragHead)
                continue;

            count += 1;
            coneAngle += p.FragConeAngle;
            offsetAngle += p.FragElevationAngleOffset;
        }

        if (count == 0)
            return;

        float damage = ShellConstants.TotalFragDamageFromFragVolume(_shell.Propellant.ModuleVolume, count) * _explosiveModifier;
        _fragCount = PayloadDerivedValues.GetFragmentCount(damage);
        _fragDamage = damage / _fragCount;
        _fragAngle = (coneAngle / count);
        _fragOffset = (offsetAngle / count);
    }

    public int GetFragCount()
    {
        return _fragCount;
    }

    public float GetFragDamage()
    {
        return _fragDamage;
    }

    public float GetFragAngle()
    {
        return _fragAngle;
    }

    public float GetFragOffset()
    {
        return _fragOffset;
    }


    private void DeriveFlakStats()
    {
        var vol = _shell.Propellant.ModuleVolume;
        // Flak warheads and flak heads count together. The explosive modifier is applied to both
        // damage and radius when they are read.
        var count = _shell.PartsAndMesh.ShellParts.Count(t => t.Type == ShellModuleType.Flak || t.Type == ShellModuleType.FlakHead);
        _flakDamage = PayloadDerivedValues.GetScaledExplosionDamage(ShellConstants.FlakExplosiveDamageFromExplosiveMaterialVolume(vol, count));
        _flakRadius = PayloadDerivedValues.GetFlakRadius(_flakDamage);
    }

    public float GetFlakExplosionDamage()
    {
        return _flakDamage * _explosiveModifier;
    }

    public float GetFlakExplosionRadius()
    {
        return _flakRadius * _explosiveModifier;
    }


    private void DerivePowderStats()
    {
        // Counts propellant casings among the casing parts; the explosive modifier is not applied
        // to this value.
        int c = _shell.PartsAndMesh.ShellCasingParts.Count(t => t.Type == ShellModuleType.PropellantCasing);
        _powderDamage = ShellConstants.PowderExplosiveDamageFromExplosiveMaterialVolume(_shell.Propellant.ModuleVolume, c);
    }

    public float GetPowderExplosionDamage()
    {
        return _powderDamage;
    }
}
