/*
 * A retro-reflection detector that, while switched on and above water, puts each enemy vehicle
 * through the inherited sphere checks and registers the ones whose retro-reflection assessment is
 * strong enough. ItemSet fixes its error, period and processing figures, PerformDetection gates
 * the sweep, and RunDetectionOnThisVehicle turns a visible enemy into a registered detection.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AIDetector : AiDetectionComponentCheckSphere
{
    #region locfile

    /// <summary>
    /// The new static hides the base class's file, so strings fetched here come from this block's
    /// file, while methods compiled in the base class keep reading their own.
    /// </summary>
    public new static ILocFile _locFile = Loc.GetFile("Detection_ReflectionDetector");

    #endregion

    protected override bool IsVisual => true;

    #region field of regard declaration

    /// <summary>
    /// Declares a full 360-degree horizontal ring only 30 degrees tall; the sector test in the
    /// base's CanSeeThisDirection does not read this declaration.
    /// </summary>
    public override DetectionFieldOfRegard GetFieldOfRegardInfo() => new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.Spherical)
        {
            HorizontalFieldAngle = 360,
            VerticalFieldAngle   = 30,
        };

    #endregion

    #region techinfo

    public override BlockTechInfo GetTechInfo() => base.GetTechInfo()
                                                       .AddStatement(
                                                                     _locFile.Get("TechInfo_AboveWater",
                                                                         "Needs to be above water in order to function",
                                                                         true));

    #endregion

    #region parameters

    /// <summary>
    /// Assigns each parameter directly and does not call base.ItemSet, so every value this detector
    /// relies on is set here.
    /// </summary>
    public override void ItemSet()
    {
        ParametersAndMaths.RangeErrorFraction       = 0.002f;
        ParametersAndMaths.BasicBearingError        = 1f;
        ParametersAndMaths.BasicDetectionPeriod     = 0.25f;
        ParametersAndMaths.DetectionType            = DetectionType.Retroreflection;
        ParametersAndMaths.ProcessingRequired       = 1f;
    }

    #endregion

    #region main method

    public override void PerformDetection()
    {
        // Both conditions must hold before any enemy is examined; if either fails, the sweep is
        // skipped and nothing is registered this call.
        if (ParametersAndMaths.OnOff && IsDetectorAbovewater())
        {
            RunEachEnemyThroughTheDetectionCode();
        }
    }

    #endregion

    #region result of detection

    protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        // Only the centre-of-mass direction and range reach the assessment; the block-level
        // direction and range arguments are not used.
        Pdet span = C.AssessRetroReflection(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);

        if (span.WorthAdding)
        {
            RegisterTargetAsDetectable(C, span);
        }
    }

    #endregion

    #region tooltip

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        tip.SetSpecial(UniqueTipType.FunctionDescription,
                       new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Retro-reflection detector", true), _locFile.Get("SpecialDescription", "Searches for enemy optics", true)));

        if (IsDetectorUnderwater())
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Underblock);
        }
    }

    #endregion
}
