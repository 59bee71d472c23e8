/*
 * A block that, once per second while it belongs to a construct, draws materials from its force's
 * shared resource store at a player-set target rate. It then reports the rate it actually obtained
 * to the construct's chaff registry. BlockStart must run before the first scheduled call, because
 * it fetches the store that CalculateChaffVolume draws from. The target lives in MaterialUseData,
 * and SetMaterialUse adjusts it. The tooltip compares the target with the last measured rate and
 * adds construct-wide chaff totals.
 */
using SeltaVel.Blocks.Defense;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;
using UnityEngine;
// ReSharper disable UnusedMember.Global
// ReSharper disable MemberCanBeProtected.Global
// ReSharper disable PossiblyImpureMethodCallOnReadonlyVariable

public class ChaffEmitter : Block
{
    public static ILocFile _locFile;

    public const float MIN_MATERIAL = 0f, MAX_MATERIAL = 10f, INIT_MATERIAL = 1f;

    public MaterialUseData TargetMaterials { get; } = new MaterialUseData(11);

    /// <summary>
    /// Holds the rate actually obtained on the last scheduled tick, in materials per second; until
    /// the first tick it reads INIT_MATERIAL.
    /// </summary>
    protected float CurrentUsage = INIT_MATERIAL;

    protected IResourceStore ResourceStore;

    static ChaffEmitter() => _locFile = Loc.GetFile("Misc_ChaffEmitter");

    /// <summary>
    /// World height must exceed 0.5 for the emitter to draw anything.
    /// </summary>
    protected bool AboveWater=> GameWorldPosition.y > 0.5f;

    public override void BlockStart() => ResourceStore = MainConstruct.GetForce().GetResourceStore();

    protected void CalculateChaffVolume(ITimeStep timeStep)
    {
        // Below the waterline the request is zero, so nothing is taken from the store; otherwise
        // with DeltaTime 1 and a target of 2 the request is 2.
        float materialsUsed =AboveWater? (timeStep).DeltaTime * TargetMaterials.MaterialUse.Us:0f;

        // The take call returns the shortfall, so request minus shortfall is what was really
        // taken; request 2 with only 0.5 available leaves shortfall 1.5, giving 0.5 taken and
        // 0.5/s.
        CurrentUsage = (materialsUsed - ResourceStore.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(materialsUsed)) / (timeStep).DeltaTime;

        // Zero covers underwater, an empty store or a zero target; none of these is registered.
        if (CurrentUsage == 0) return;

        MainConstruct.ChaffRestricted.RegisterChaffVolume(CurrentUsage, GameTimer.Instance.TimeCache);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        int wide = 400;

        // A zero target would divide by zero, so the bar shows empty instead.
        float ratio = TargetMaterials.MaterialUse.Us > 0 ?CurrentUsage / TargetMaterials.MaterialUse.Us:0f;

        tip.Add(Position.FullBreadth, new ProTipSegment_BarWithTextOnIt(wide,
            _locFile.Format("Tip_TargetMaterialUse", "Target material use: {0}/s, current use: {1}/s", Rounding.R1(TargetMaterials.MaterialUse.Us),
                Rounding.R1(CurrentUsage)), ratio));
        
        if (!AboveWater)
        {
            tip.Add(Position.FullBreadth,
                new ProTipSegment_Text(wide, _locFile.Format("Tip_BelowWaterline",
                    "<color=red>Below waterline, won't function!</color>")));
        }

        tip.Add(Position.FullBreadth, new ProTipSegment_Text(wide,_locFile.Format("Tip_TotalMaterialUseOnVehicle",  "Total material use on vehicle: {0}/s", Rounding.R1(MainConstruct.ChaffRestricted.GetChaffVolume()))));

        tip.Add(Position.FullBreadth, new ProTipSegment_Text(wide, _locFile.Format("Tip_TotalDetectionRangeReduction", "Total detection range increase: {0}m",  Rounding.R1(MainConstruct.ChaffRestricted.GetChaffRangeIncrease()))));

        tip.Add(Position.FullBreadth, new ProTipSegment_Text(wide,_locFile.Format("Tip_TotalRadarDetectionError", "Total error added to active radar detection: {0}m",  Rounding.R1(MainConstruct.ChaffRestricted.GetChaffError()))));

        tip.Add(Position.FullBreadth, new ProTipSegment_Text(wide, _locFile.Get("Tip_PressQToChange", "Press <b>Q</b> to change strength")));
    }

    public override void Secondary(Transform T) => new ChaffEmitterUi(this).ActivateGui();

    public override BlockTechInfo GetTechInfo() =>
        new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_RadarDetectionRangeOf", "Uses materials to confuse radar systems, reducing the radar detection range of the craft"));

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            // Registration and removal pair up, so the volume calculation only runs while the
            // block is part of the construct.
            MainConstruct.SchedulerRestricted.RegisterFor1PerSecond(CalculateChaffVolume);
        }
        else if(change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.SchedulerRestricted.UnregisterFor1PerSecond(CalculateChaffVolume);
        }
    }

    public void SetMaterialUse(float materials, bool sync = true)
    {
        // Setting the value already held changes nothing.
        if (materials == TargetMaterials.MaterialUse.Us) return;

        // The step is one hundredth of the variable's maximum, rounded to one decimal; with the
        // maximum of 10 it is 0.1.
        float smallestStep = Rounding.R1((TargetMaterials.MaterialUse.Max)/100f);

        TargetMaterials.MaterialUse.Us = Rounding.RIncrementFromDefault(materials, smallestStep);

        // Clamping comes after the step rounding, so the final value always lies between
        // MIN_MATERIAL and the variable's own Max.
        TargetMaterials.MaterialUse.Us = Clamping.Clamp(TargetMaterials.MaterialUse.Us, MIN_MATERIAL, TargetMaterials.MaterialUse.Max);
    }

    /// <summary>
    /// Prototype settings holding the single clamped material-use value, starting at 1 within 0 to
    /// 10.
    /// </summary>
    public class MaterialUseData : PrototypeSystem
    {
        [LocalVariableScraped(0u, "###Misc_ChaffEmitter.Attribute_MaterialUse", "Material use", "")]
        public VarFloatClamp MaterialUse { get; } = new VarFloatClamp(INIT_MATERIAL, MIN_MATERIAL, MAX_MATERIAL);

        public MaterialUseData(uint uniqueId) : base(uniqueId) { }
    }
}
