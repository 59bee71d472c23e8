/*
 * Models an underwater active sonar block with a spherical field of regard. ItemSet tunes the
 * shared detection parameters after base setup. StateChanged keeps the block in the construct's
 * Sonars list while it belongs to the construct. Each detection pass runs only while the block is
 * switched on and underwater. It hands every enemy to RunDetectionOnThisVehicle without a
 * field-of-view check, and registers each one whose active-sonar assessment is worth adding.
 * Tooltip, tech info and error text all read the static localisation file loaded in the static
 * constructor.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiActiveSonar : AiDetectionComponentCheckSphere
{
    static AiActiveSonar()
    {
        _locFile = Loc.GetFile("Detection_ActiveSonar");
    }

    /// <summary>
    /// Half of the 0.5 used by the 90 degree forward sonar.
    /// </summary>
    protected override float ActiveTorpedoDetectionFactor => 0.25f;

    public override void ItemSet()
    {
        // Base runs first so the values below replace whatever it assigned;
        // InstrumentProbabilityFactor is not assigned here.
        base.ItemSet();
        ParametersAndMaths.DetectionType = DetectionType.Active_Sonar;
        ParametersAndMaths.BasicBearingError = 0.75f;
        ParametersAndMaths.RangeErrorFraction = 0.0075f;
        ParametersAndMaths.BasicDetectionPeriod = 0.2f;
        ParametersAndMaths.ProcessingRequired = 2f;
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
            // A change that neither makes the block available nor loses it leaves the Sonars list
            // untouched.
            if (!change.IsLostToConstructOrConstructLost)
                return;
            MainConstruct.iBlockTypeStorage.Sonars.Remove(this);
        }
    }

    public override void PerformDetection()
    {
        if (!ParametersAndMaths.OnOff)
            return;
        if (!IsDetectorUnderwater())
            return;
        // None skips any field-of-view filter, matching the spherical field of regard.
        RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements.None);
    }

    protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom,
        float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        var pdet = C.AssessActiveSonar(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);
        if (!pdet.WorthAdding)
            return;
        RegisterTargetAsDetectable(C, pdet);
    }

    public override DetectionFieldOfRegard GetFieldOfRegardInfo()
    {
        return new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType,
            DetectionFieldOfRegardType.Spherical);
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
            _locFile.Get("SpecialDescription", "Searches for below water targets in all directions except down", true)));
        if (!IsDetectorAbovewater())
            return;
        tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunction", "<!Cannot function above water!>", true)), Position.NextLine);
    }

    /// <summary>
    /// Tests world height above zero directly rather than calling IsDetectorAbovewater, and does
    /// not consult the base error string.
    /// </summary>
    public override string ErrorStringFlowdown => GameWorldPosition.y > 0.0 ? _locFile.Get("Error_CannotFunction", "Cannot function above water", true) : "";

    public static ILocFile _locFile;
}
