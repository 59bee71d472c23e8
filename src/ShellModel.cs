/*
 * Assembles one shell's model from its parts, module parameters and diameter. The constructor
 * aggregates modifiers from the nose-first parts, then builds one sub-model per concern:
 * propellant, armour pierce, kinetic, accuracy, explosives, fusing, rendering, ammo cost and
 * effective range. It passes itself to each sub-model so they can read one another back through
 * it. GetEstimatedPower combines those sub-models into one firepower figure for a given rail draw.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Modding.Containers;
using UnityEngine;

// ReSharper disable once CheckNamespace

public class ShellModel : IShellModelForSubClasses
{
    
    public float DamageMultiplier => _damageMultiplier;

    public float GetDetectionRangeModifier()
    {
        float detectFactor = 1f;
        // Product of every shell part's DetectabilityFactor, times 1.25. No parts gives 1.25, and
        // factors 0.8 and 0.5 give 0.4 × 1.25 = 0.5.
        PartsAndMesh.ShellParts.ForEach(t => { detectFactor *= t.DetectabilityFactor; });

        return detectFactor * 1.25f;
    }

    public IShellModelPartsAndMesh PartsAndMesh { get; private set; }

    public IShellModel_Propellant Propellant { get; private set; }

    public IShellModel_ArmourPierce ArmourPierce { get; private set; }

    public IShellModel_KineticDamage KineticDamage { get; private set; }

    public IShellModel_ExplosiveCharges ExplosiveCharges { get; private set; }

    public IShellModel_Fusing Fusing { get; private set; }

    public IShellModel_Accuracy Accuracy { get; private set; }

    public ShellModelParameters PartParams { get; private set; }

    public ShellModelRendering Rendering { get; private set; }

    public IShellModel_AmmoCost AmmoCost { get; private set; }

    public IShellModel_EffectiveRange EffectiveRange { get; private set; }

    public float Diameter { get; private set; }

    public float Health { get; }

    private float _damageMultiplier = 1;

    public ShellModel(IShellModelPartsAndMesh partsAndMesh, List<ShellModuleParams> parametersList, float diameter, float damageMultiplier = 1)
    {
        // Truncates to whole thousandths and nudges just below: 0.2507 becomes (250 − 0.0001)/1000
        // = 0.2499999. The modifier aggregation below still uses the raw diameter.
        Diameter = (Mathf.Floor(1000 * diameter) - 0.0001f) / 1000;
        PartParams = new ShellModelParameters(parametersList);
        PartsAndMesh = partsAndMesh;
        var modifiers = new ShellModifierAggregation(partsAndMesh.ShellPartsNoseFirst, diameter, 2);
        // Order matters: ammo cost, effective range and Health read Propellant through this
        // object, and ammo cost also reads Diameter, so both must be set before them.
        Propellant = new ShellModel_Propellant(this, modifiers.SpeedModifier);
        ArmourPierce = new ShellModel_ArmourPierce(this, modifiers.ApModifier);
        KineticDamage = new ShellModel_KineticDamage(this, modifiers.KineticModifier);
        Accuracy = new ShellModel_Accuracy(this, modifiers.InaccuracyModifier);
        ExplosiveCharges = new ShellModel_ExplosiveCharges(this);
        Fusing = new ShellModel_Fusing(this);
        Rendering = new ShellModelRendering(this);
        AmmoCost = new ShellModel_AmmoCost(this);
        EffectiveRange = new ShellModel_EffectiveRange(this);
        Health = Mathf.Round(AdvCannonConstants.BaseHealth * modifiers.HealthModifier * Propellant.LengthTimesVolumeModifier);

        // Set after the sub-models are built, so any sub-model constructor that reads
        // DamageMultiplier sees the default 1.
        _damageMultiplier = damageMultiplier;
    }

    public float GetEstimatedPower(float railDraw){

        var speed = Propellant.SpeedModifier * Propellant.GetBaseSpeedWithRailDraw(railDraw);
        var thumpPower = 0f;
        var kineticPower = 0f;
        // Kinetic damage counts either as thump power or as kinetic power, never both.
        if (KineticDamage.ApplyAsMeleeDamage())
        {
            thumpPower = FirepowerHandler.GetThumpPower(KineticDamage.GetKineticDamage(speed),
                ArmourPierce.GetArmourPiercing(speed));
        }
        else
        {
            kineticPower = FirepowerHandler.GetKineticPower(KineticDamage.GetKineticDamage(speed),
                ArmourPierce.GetArmourPiercing(speed));
        }

        // Each payload value is converted to power only when positive; a zero value is added
        // unchanged.
        var explosionPower = ExplosiveCharges.GetExplosionDamage();
        if (explosionPower > 0)
        {
            explosionPower = FirepowerHandler.GetExplosivePowerFromScaledDamage(explosionPower);
        }

        var flakPower = ExplosiveCharges.GetFlakExplosionDamage();
        if (flakPower > 0)
        {
            flakPower = FirepowerHandler.GetExplosivePowerFromScaledDamage(flakPower);
        }

        var empPower = ExplosiveCharges.GetEmpDamage();
        if (empPower > 0f)
        {
            empPower = FirepowerHandler.GetEmpPower(empPower);
        }

        var fragPower = ExplosiveCharges.GetFragDamage();

        if (fragPower > 0f)
        {
            // Standard frag power uses frag count times per-frag damage.
            fragPower = FirepowerHandler.GetFragPower((ExplosiveCharges.GetFragCount() * fragPower));
        }

        //Count of Squash Frags is unbounded, so we don't need to multiply it by FragDamage 
        var squashFragPower =
            FirepowerHandler.GetFragPower(ExplosiveCharges.SquashFragEquivalent);
        var shapedChargeFragPower =
            FirepowerHandler.GetFragPower(ExplosiveCharges.ShapedChargeFragEquivalent);
        var shapedChargeSecondaryFragPower =
            FirepowerHandler.GetFragPower(ExplosiveCharges.ShapedChargeSecondaryFragEquivalent);


        return kineticPower + thumpPower + explosionPower + fragPower + empPower + flakPower + squashFragPower + shapedChargeFragPower + shapedChargeSecondaryFragPower;
    }
}
