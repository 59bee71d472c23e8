/*
 * Holds the user-tunable weights of a target-priority card and turns them into a score for one
 * target. Each weight is a clamped float exposed as a localised slider. ScoreThis multiplies each
 * weight by the matching measurement of the target's main construct: block count, per-type
 * firepower from its force breakdown, armour cost share, crew, propulsion, engine, distance,
 * speed, altitude and detection error. It sums the terms and scales the total by a team factor.
 * SetToZero writes zero into the weights it lists.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

[Serializable]
public class PrioritisationParameters : PrototypeSystem
{
    public PrioritisationParameters(uint id) : base(id)
    {
    }

    static PrioritisationParameters()
    {
        _locFile = Loc.GetFile("AI_Cards_TargetPriority_Params");
    }

    /// <summary>
    /// Slider arguments are id, localisation key, label, description, minimum, maximum and step.
    /// The minimum and maximum repeat the bounds given to the VarFloatClamp, whose first argument
    /// is the default.
    /// </summary>
    [LocalSliderScraped(0u, "###AI_Cards_TargetPriority_Params.Attribute_PerBlock", "Value per block {0}", "Priority added for every block on the vehicle", -1f, 1f, 0.01f)]
    public VarFloatClamp ValuePerBlock { get; set; } = new VarFloatClamp(0.1f, -1f, 1f, NoLimitMode.None);

    [LocalSliderScraped(1u, "###AI_Cards_TargetPriority_Params.Attribute_PerWeapon", "Value per firepower {0}", "Priority added for any form of firepower.", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerWeapon { get; set; } = new VarFloatClamp(10f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(2u, "###AI_Cards_TargetPriority_Params.Attribute_PerCrew", "Value per AI {0}", "Priority added each mainframe on the vehicle", -100f, 100f, 1f)]
    public VarFloatClamp ValuePerCrew { get; set; } = new VarFloatClamp(20f, -100f, 100f, NoLimitMode.None);

    [LocalSliderScraped(3u, "###AI_Cards_TargetPriority_Params.Attribute_PerPropulsion", "Value per propulsion {0}", "Priority added for every 100 units of maximum thrust potential. A small jet would be worth 5 as it has 500 units of maximum thrust potential.", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerPropulsion { get; set; } = new VarFloatClamp(2f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(4u, "###AI_Cards_TargetPriority_Params.Attribute_PerEnginePower", "Value per engine power {0}", "Priority added for every 10 units of engine power", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerEngine { get; set; } = new VarFloatClamp(1f, -10f, 10f, NoLimitMode.None);

    /// <summary>
    /// Default -1 makes distance count against a target: at 500 m this term alone adds -500 before
    /// the team factor.
    /// </summary>
    [LocalSliderScraped(5u, "###AI_Cards_TargetPriority_Params.Attribute_PerRange", "Value per range {0}", "Priority added for every meter of range", -1f, 1f, 0.01f)]
    public VarFloatClamp ValuePerRange { get; set; } = new VarFloatClamp(-1f, -1f, 1f, NoLimitMode.None);

    [LocalSliderScraped(6u, "###AI_Cards_TargetPriority_Params.Attribute_PerSpeed", "Value per speed {0}", "Priority added for every meter per second of speed", -100f, 100f, 1f)]
    public VarFloatClamp ValuePerSpeed { get; set; } = new VarFloatClamp(10f, -100f, 100f, NoLimitMode.None);

    [LocalSliderScraped(7u, "###AI_Cards_TargetPriority_Params.Attribute_PerAltitude", "Value per altitude {0}", "Priority added for every meter of altitude", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerAltitude { get; set; } = new VarFloatClamp(1f, -10f, 10f, NoLimitMode.None);

    /// <summary>
    /// Default 0 means detection error has no effect on the score until changed.
    /// </summary>
    [LocalSliderScraped(8u, "###AI_Cards_TargetPriority_Params.Attribute_PerDetectionError", "Value per detection error {0}", "Priority added for every meter of detection error", -100f, 100f, 1f)]
    public VarFloatClamp ValuePerDetectionError { get; set; } = new VarFloatClamp(0f, -100f, 100f, NoLimitMode.None);

    [LocalSliderScraped(9u, "###AI_Cards_TargetPriority_Params.Attribute_PerArmor", "Value per armour {0}", "Priority added for every percentage of the cost of the target that is spent on armour", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerArmor { get; set; } = new VarFloatClamp(10f, -10f, 10f, NoLimitMode.None);

    /// <summary>
    /// The per-type firepower weights default to 0, so with default settings only ValuePerWeapon
    /// rewards weapons.
    /// </summary>
    [LocalSliderScraped(10u, "###AI_Cards_TargetPriority_Params.Attribute_PerMissile", "Value per missile {0}", "Priority added for every unit of missile firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerMissile { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(11u, "###AI_Cards_TargetPriority_Params.Attribute_PerAPS", "Value per APS {0}", "Priority added for every unit of APS firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerAPS { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(12u, "###AI_Cards_TargetPriority_Params.Attribute_PerCRAM", "Value per CRAM {0}", "Priority added for every unit of CRAM firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerCRAM { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(13u, "###AI_Cards_TargetPriority_Params.Attribute_PerLaser", "Value per laser {0}", "Priority added for every unit of laser firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerLaser { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(14u, "###AI_Cards_TargetPriority_Params.Attribute_PerPAC", "Value per PAC {0}", "Priority added for every unit of PAC firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerPAC { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(15u, "###AI_Cards_TargetPriority_Params.Attribute_PerSimpleCannon", "Value per simple cannon {0}", "Priority added for every unit of simple cannon firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerSimpleCannon { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(16u, "###AI_Cards_TargetPriority_Params.Attribute_PerSimpleLaser", "Value per simple laser {0}", "Priority added for every unit of simple laser firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerSimpleLaser { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    [LocalSliderScraped(17u, "###AI_Cards_TargetPriority_Params.Attribute_PerMelee", "Value per melee weapon {0}", "Priority added for every unit of melee firepower", -10f, 10f, 0.1f)]
    public VarFloatClamp ValuePerMelee { get; set; } = new VarFloatClamp(0f, -10f, 10f, NoLimitMode.None);

    /// <summary>
    /// Assigned once by the static constructor and shared by all instances.
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// Writes zero into the Us value of each weight listed below, after which ScoreThis gives zero
    /// for those terms.
    /// </summary>
    public void SetToZero()
    {
        ValuePerBlock.Us = 0f;
        ValuePerWeapon.Us = 0f;
        ValuePerMissile.Us = 0f;
        ValuePerAPS.Us = 0f;
        ValuePerCRAM.Us = 0f;
        ValuePerLaser.Us = 0f;
        ValuePerPAC.Us = 0f;
        ValuePerSimpleCannon.Us = 0f;
        ValuePerSimpleLaser.Us = 0f;
        ValuePerArmor.Us = 0f;
        ValuePerCrew.Us = 0f;
        ValuePerPropulsion.Us = 0f;
        ValuePerEngine.Us = 0f;
        ValuePerRange.Us = 0f;
        ValuePerSpeed.Us = 0f;
        ValuePerAltitude.Us = 0f;
        ValuePerDetectionError.Us = 0f;
    }

    /// <summary>
    /// Every term is a raw measurement times its weight cast to float; only the weights are
    /// clamped, so the measurements set the scale of each term.
    /// </summary>
    public float ScoreThis(TargetObject TO, Vector3 ourPos)
    {
        // TO.C must be an AllConstruct; otherwise the as-cast gives null and reading Main throws.
        var main = (TO.C as AllConstruct).Main;
        // Targets whose team is not protected are scaled to one hundredth, so a raw 300 becomes 3.
        // Because the factor scales the whole sum, a negative total moves toward zero.
        var teamFactor = main.GetTeamProtected() ? 1f : 0.01f;
            
        // Counts living blocks including those on subconstructs; with the default 0.1, 200 blocks
        // give 20.
        var blockScore = ((IAllBasicsRestricted) main.AllBasics).GetNumberAliveBlocksIncludingSubConstructables() * (float) ValuePerBlock;
        // The force breakdown supplies every firepower figure and the armour cost percentage used
        // below.
        var zenlelix = main.GetForce().ZENLELIX;
        var apsScore = zenlelix.ApsPower * (float) ValuePerAPS;
        var cramScore = zenlelix.CramPower * (float) ValuePerCRAM;
        var missileScore = zenlelix.MissilePower * (float) ValuePerMissile;
        var laserScore = zenlelix.LaserPower * (float) ValuePerLaser;
        var pacScore = zenlelix.PacPower * (float) ValuePerPAC;
        var simpleCannonScore = zenlelix.SimpleCannonPower * (float) ValuePerSimpleCannon;
        var simpleLaserScore = zenlelix.SimpleLaserPower * (float) ValuePerSimpleLaser;
        var meleeScore = zenlelix.MeleePower * (float) ValuePerMelee;
        // Total firepower has its own weight, default 10, added alongside the per-type terms.
        var firepowerScore = zenlelix.TotalFirepower * (float) ValuePerWeapon;
        // ArmorCostPercent times the default weight 10: a value of 30 gives 300.
        var armorScore = zenlelix.ArmorCostPercent * (float) ValuePerArmor;
        var crewScore = main.Owner.GetCrewScore() * (float) ValuePerCrew;
        var propulsionScore = main.ThrustersRestricted.GetPropulsionScore() * (float) ValuePerPropulsion;
        var engineScore = main.PowerUsageCreationAndFuelRestricted.GetEngineScore() * (float) ValuePerEngine;
        // Range is the straight-line distance from the target's SafePosition to ourPos.
        var magnitude = Vector3.Distance(main.SafePosition, ourPos);
        var rangeScore = magnitude * (float) ValuePerRange;
        var speedScore = ((ITopSpeedAndAltitudeRestricted) main.TopSpeedAndAltitude).FilteredSpeed * (float) ValuePerSpeed;
        var altitudeScore = main.SafeAltitude * (float) ValuePerAltitude;
        // Distance between where TO places the target's centre of mass and the construct's actual
        // centre of mass, which measures how far off the detection is.
        var detectionErrorScore = Vector3.Distance(TO.GetTargetCom(), main.CentreOfMass) * (float) ValuePerDetectionError;
        // Worked example with default weights, a protected target with 200 blocks, 400 m away and
        // every other measurement zero: 20 + (-400) = -380, times 1. The same target unprotected
        // would score -3.8.
        return (blockScore + armorScore + firepowerScore + missileScore + apsScore + cramScore + laserScore + pacScore + simpleCannonScore + simpleLaserScore + meleeScore + crewScore + propulsionScore +
                engineScore + rangeScore + speedScore + altitudeScore + detectionErrorScore) * teamFactor;
    }
}
