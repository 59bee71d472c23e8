/*
 * An IR camera on an azimuth-and-elevation tracker that focuses on bearing. When asked about a
 * single target, it returns that target's IR-band detection chance as seen from this block.
 * ItemSet lays its own type, error, period and processing values over the base settings, and
 * DetectionChance gives a zero chance when the camera is not above water. The tooltip, tech info
 * and error string all report the above-water requirement.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiIrCamera : AiTrackerWithAzAndElDrive
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("Detection_IRCamera");

    #endregion

    public override TrackerFocus Focus => TrackerFocus.Bearing;

    #region parameters

    public override void ItemSet()
    {
        // The base values are set first so that the assignments below override them.
        base.ItemSet();

        ParametersAndMaths.DetectionType             = DetectionType.Tracking_IR_Camera;
        ParametersAndMaths.BasicBearingError         = 0.15f;
        ParametersAndMaths.RangeErrorFraction        = 0.08f;
        ParametersAndMaths.BasicDetectionPeriod      = 0.025f;
        ParametersAndMaths.ProcessingRequired        = 0.5f;
    }

    #endregion

    #region main method

    public override Pdet DetectionChance(MainConstruct target)
    {
        // A submerged camera returns a zero-probability Pdet without asking the target anything.
        if (!IsDetectorAbovewater())
        {
            return new Pdet(0.0f);
        }

        // The centre-of-mass offset is normalised by its length; an offset of (30, 0, 40) gives
        // range 50 and unit direction (0.6, 0, 0.8).
        Vector3 dirToEnemyCom = target.CentreOfMass - GameWorldPosition;
        float   rangeToEnemyCom = 	dirToEnemyCom.magnitude;

        return target.AssessIrBand(dirToEnemyCom / rangeToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);
    }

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
                               "Searches for hot targets above water",
                               true)));

        if (IsDetectorUnderwater())
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Underblock);
        }
    }

    #endregion

    #region override error string

    /// <summary>
    /// Any base error wins. Only when it is empty does a negative height give the underwater
    /// message, so a height of exactly 0 shows nothing.
    /// </summary>
    public override string ErrorStringFlowdown => base.ErrorStringFlowdown == "" ? GameWorldPosition.y < 0 ? _locFile.Get("Error_CannotFunctionBelowWater", "Cannot function below water", true) : "" : base.ErrorStringFlowdown;

    #endregion
}
