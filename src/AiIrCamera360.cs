/*
 * An all-round IR camera built on the sphere base. While switched on and above water, it sends
 * every enemy through the sector checks; each enemy in a clear sector gets an IR-band assessment,
 * which is registered when worth adding. ItemSet overrides the base settings with its own error,
 * period and processing values. The tooltip, tech info and error string report the above-water
 * requirement.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiIrCamera360 : AiDetectionComponentCheckSphere
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("Detection_IRCamera360");

    #endregion

    /// <summary>
    /// Half the value the 90-degree camera declares.
    /// </summary>
    protected override float PassiveMissileDetectionFactor => 0.5f;

    #region parameters

    public override void ItemSet()
    {
        base.ItemSet();

        ParametersAndMaths.DetectionType            = DetectionType.IR_Camera;
        ParametersAndMaths.BasicBearingError        = 0.45f;
        ParametersAndMaths.RangeErrorFraction       = 0.125f;
        // The float divisor keeps this at about 0.0667 rather than integer division giving 0.
        ParametersAndMaths.BasicDetectionPeriod     = 1 / 15f;
        ParametersAndMaths.ProcessingRequired       = 2f;
    }

    #endregion

    #region main method

    public override void PerformDetection()
    {
        // Each early return skips the whole sweep, so a camera that is switched off or submerged
        // registers nothing this call.
        if (ParametersAndMaths.OnOff == false)
        {
            return;
        }

        if (IsDetectorAbovewater() == false)
        {
            return;
        }

        RunEachEnemyThroughTheDetectionCode();
    }

    #endregion

    #region result of detection

    protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        // Only the centre-of-mass direction and range are assessed; the block-level arguments go
        // unused.
        Pdet span = C.AssessIrBand(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);

        if (span.WorthAdding)
        {
            RegisterTargetAsDetectable(C, span);
        }
    }

    #endregion

    #region field of regard declaration

    /// <summary>
    /// Declares a horizontal angle of 380 and a vertical angle of 180. The sphere base's
    /// CanSeeThisDirection works from its own pitch and yaw sectors and does not read this.
    /// </summary>
    public override DetectionFieldOfRegard GetFieldOfRegardInfo() => new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.Spherical)
        {
            HorizontalFieldAngle = 360 + 20,
            VerticalFieldAngle   = 180,
        };

    #endregion

    #region techinfo

    public override BlockTechInfo GetTechInfo() => base.GetTechInfo()
                                                       .AddStatement(
                                                                     _locFile.Get("TechInfo_AboveWater",
                                                                         "Needs to be above water in order to function",
                                                                         true));

    #endregion

    #region tooltip

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        tip.SetSpecial(UniqueTipType.FunctionDescription,
                       new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "IR Camera", true),
                           _locFile.Get("SpecialDescription",
                               "Searches for hot targets above water in all directions except down",
                               true)));

        if (IsDetectorUnderwater())
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Underblock);
        }
    }

    #endregion

    #region override error string

    /// <summary>
    /// Gives only the underwater message, for negative height, and unlike the forward cameras does
    /// not fall back to base.ErrorStringFlowdown.
    /// </summary>
    public override string ErrorStringFlowdown => GameWorldPosition.y < 0 ? _locFile.Get("Error_CannotFunctionBelowWater", "Cannot function below water", true) : "";

    #endregion

    #region process block states

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            // nothing to register!
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            // nothing to unregister!
        }
    }

    #endregion
}
