/*
 * A passive radar on the sphere base. While switched on and above water, it sends each enemy
 * through the sector checks and registers those whose passive-radar assessment is worth adding.
 * Because the base rejects any direction more than 45 degrees below the block, coverage is all
 * round except downwards. ItemSet sets every parameter directly, and the tooltip and error string
 * report the above-water requirement.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiPassiveRadar : AiDetectionComponentCheckSphere
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("Detection_PassiveRadar");

    #endregion

    #region FOR

    /// <summary>
    /// Declares a full sphere, 360 by 180 degrees, though the base's sector test decides what is
    /// actually seen.
    /// </summary>
    public override DetectionFieldOfRegard GetFieldOfRegardInfo() => new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.Spherical)
        {
            HorizontalFieldAngle = 360,
            VerticalFieldAngle   = 180
        };

    #endregion

    #region parameters

    /// <summary>
    /// Does not call base.ItemSet; all five values are assigned here.
    /// </summary>
    public override void ItemSet()
    {
        ParametersAndMaths.BasicDetectionPeriod = 0.125f;
        ParametersAndMaths.BasicBearingError    = 1.5f;
        ParametersAndMaths.RangeErrorFraction   = 0.01f;
        ParametersAndMaths.DetectionType        = DetectionType.Passive_Radar;
        ParametersAndMaths.ProcessingRequired   = 2f;
    }

    #endregion

    #region main methods

    public override void PerformDetection()
    {
        // Each early return skips the whole sweep for this call, so nothing is registered.
        if (!ParametersAndMaths.OnOff)
        {
            return;
        }

        if (!IsDetectorAbovewater())
        {
            return;
        }

        RunEachEnemyThroughTheDetectionCode();
    }

    #endregion

    #region process result result

    protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        // Assessed from the centre-of-mass direction and range only; the block-level arguments are
        // not used.
        var span = C.AssessPassiveRadar(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);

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
                       new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Passive Radar", true), _locFile.Get("SpecialDescription", "Searches for above water radar pings in all directions except down", true)));

        if (IsDetectorUnderwater())
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Underblock);
        }
    }

    #endregion

    #region override error string

    /// <summary>
    /// Negative height gives the underwater message; a height of exactly 0 gives none.
    /// </summary>
    public override string ErrorStringFlowdown => GameWorldPosition.y < 0 ? _locFile.Get("Error_CannotFunctionUnderWater", "<!Cannot function under water!>", true) : "";

    #endregion

    #region techinfo

    public override BlockTechInfo GetTechInfo() => base.GetTechInfo()
                                                       .AddStatement(_locFile.Get("TechInfo_DetectMissileRadarBuoys", "Can detect missile radar buoys and missile active radar seekers", true));

    #endregion
}
