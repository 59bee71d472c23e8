/*
 * A forward-facing IR camera on the forward-check base with a 90 by 90 degree square field of
 * regard. While switched on, above water and with a forward view known to be clear, it runs each
 * enemy through the detection loop with the in-field-of-view requirement. Each enemy passed to
 * RunDetectionOnThisVehicle gets an IR-band assessment, which is registered when worth adding. Its
 * error string puts the base's obstruction message ahead of the underwater one.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiIrCamera90 : AiDetectionComponentCheckForwards
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("Detection_IRCamera90");

    #endregion

    /// <summary>
    /// Twice the value the 360-degree camera declares.
    /// </summary>
    protected override float PassiveMissileDetectionFactor => 1f;

    #region parameters

    public override void ItemSet()
    {
        base.ItemSet();

        ParametersAndMaths.DetectionType            = DetectionType.IR_Camera;
        ParametersAndMaths.BasicBearingError        = 0.3f;
        ParametersAndMaths.RangeErrorFraction       = 0.1f;
        // 1 / 30f is about 0.0333, half the period set on the 360-degree camera.
        ParametersAndMaths.BasicDetectionPeriod     = 1 / 30f;
        ParametersAndMaths.ProcessingRequired       = 1f;
    }

    #endregion

    #region main method

    public override void PerformDetection()
    {
        if (ParametersAndMaths.OnOff)
        {
            // Comparing to false means a null flag, before the first obstruction test, also blocks
            // the sweep, just as a blocked view does.
            if (IsDetectorAbovewater() && viewObstructed == false)
            {
                // Unlike the sphere detectors, which call the loop with no argument, this passes
                // the InFieldOfView requirement.
                RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements.InFieldOfView);
            }
        }
    }

    #endregion

    #region result of detection

    protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        Pdet span = C.AssessIrBand(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);

        if (span.WorthAdding)
        {
            RegisterTargetAsDetectable(C, span);
        }
    }

    #endregion

    #region field of regard declaration

    /// <summary>
    /// A square projection 90 degrees each way; the base's CanSeeThisDirection tests enemy points
    /// against this field.
    /// </summary>
    public override DetectionFieldOfRegard GetFieldOfRegardInfo() => new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.SquareProjection)
        {
            HorizontalFieldAngle = 90,
            VerticalFieldAngle   = 90,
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
                               "Searches for hot targets above water in a 90 degree forward direction",
                               true)));

        if (IsDetectorUnderwater())
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Underblock);
        }
    }

    #endregion

    #region override error string

    /// <summary>
    /// Example: a camera with a blocked view and negative height shows only the obstruction
    /// message; with a clear view and negative height it shows the underwater one.
    /// </summary>
    public override string ErrorStringFlowdown => base.ErrorStringFlowdown == "" ? GameWorldPosition.y < 0 ? _locFile.Get("Error_CannotFunctionBelowWater", "Cannot function below water", true) : "" : base.ErrorStringFlowdown;

    #endregion

    #region register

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
