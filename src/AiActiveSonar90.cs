/*
 * Forward-facing variant of the active sonar, with a 90 by 90 degree square-projection field of
 * regard. Its detection period is shorter and its bearing and range errors are smaller than the
 * spherical block's. Detection runs only while the block is switched on, underwater and has an
 * unobstructed view. Each enemy must pass the field-of-view check before RunDetectionOnThisVehicle
 * asks it for an active-sonar assessment and registers it if worth adding. The block joins and
 * leaves the construct's Sonars list as it becomes available or is lost, and its text comes from
 * its own static localisation file.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiActiveSonar90 : AiDetectionComponentCheckForwards
{
    static AiActiveSonar90()
    {
        _locFile = Loc.GetFile("Detection_ActiveSonar90");
    }

    protected override float ActiveTorpedoDetectionFactor => 0.5f;

    public override DetectionFieldOfRegard GetFieldOfRegardInfo()
    {
        var regardInfo = new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.SquareProjection);
        // Both angles are set after construction, since the constructor takes only position,
        // rotation, detection type and shape.
        regardInfo.HorizontalFieldAngle = 90f;
        regardInfo.VerticalFieldAngle = 90f;
        return regardInfo;
    }

    public override void ItemSet()
    {
        base.ItemSet();
        ParametersAndMaths.DetectionType = DetectionType.Active_Sonar;
        ParametersAndMaths.BasicBearingError = 0.5f;
        ParametersAndMaths.RangeErrorFraction = 0.005f;
        ParametersAndMaths.BasicDetectionPeriod = 0.1f;
        // Set explicitly to 1 here and passed into every AssessActiveSonar call below.
        ParametersAndMaths.InstrumentProbabilityFactor = 1f;
        ParametersAndMaths.ProcessingRequired = 1f;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.Sonars.Add(this);
        }
        else
        {
            if (!change.IsLostToConstructOrConstructLost)
                return;
            MainConstruct.iBlockTypeStorage.Sonars.Remove(this);
        }
    }

    public override void PerformDetection()
    {
        if (!ParametersAndMaths.OnOff)
            return;
        // Detection continues only when viewObstructed is exactly false.
        if (!IsDetectorUnderwater() || viewObstructed != false)
            return;
        // Unlike the spherical sonar, enemies outside the field of view are filtered out before
        // RunDetectionOnThisVehicle is reached.
        RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements.InFieldOfView);
    }

    protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom,
        float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        var pdet = C.AssessActiveSonar(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);
        if (!pdet.WorthAdding)
            return;
        RegisterTargetAsDetectable(C, pdet);
    }

    public override BlockTechInfo GetTechInfo()
    {
        return base.GetTechInfo()
            .AddStatement(_locFile.Get("TechInfo_Underwater", "Needs to be underwater in order to function", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.BlockType, new ProTipSegment_TitleSubTitle(
            _locFile.Get("SpecialName", "Active Sonar", true),
            _locFile.Get("SpecialDescription", "Searches for below water targets in a 90 degree forward direction", true)));
        if (!IsDetectorAbovewater())
            return;
        tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunction", "<!Cannot function above water!>", true)), Position.NextLine);
    }

    /// <summary>
    /// Any base error text wins; the above-water message, based on world height above zero, appears
    /// only when the base returns an empty string.
    /// </summary>
    public override string ErrorStringFlowdown => base.ErrorStringFlowdown == ""
    ? GameWorldPosition.y > 0.0 ? _locFile.Get("Error_CannotFunction", "Cannot function above water", true) : ""
    : base.ErrorStringFlowdown;

    public static ILocFile _locFile;
}
