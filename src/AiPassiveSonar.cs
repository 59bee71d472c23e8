/*
 * A passive sonar on the sphere base that works the other way round from the above-water sensors:
 * it sweeps enemies only while switched on and underwater. Each enemy in a clear sector gets a
 * passive-sonar assessment from the centre-of-mass direction and range, and it is registered when
 * worth adding. The tooltip and error string warn when the block is above water. The base's
 * line-of-sight rays still limit it to sectors with a clear view out of the vehicle.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AiPassiveSonar : AiDetectionComponentCheckSphere
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("Detection_PassiveSonar");

    #endregion

    /// <summary>
    /// Overrides the base torpedo factor with 0.5.
    /// </summary>
    protected override float PassiveTorpedoDetectionFactor => 0.5f;

    #region FOR

    public override DetectionFieldOfRegard GetFieldOfRegardInfo() => new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.Spherical)
        {
            HorizontalFieldAngle = 360,
            VerticalFieldAngle   = 180
        };

    #endregion

    #region parameters

    /// <summary>
    /// Assigns all five values directly without calling base.ItemSet.
    /// </summary>
    public override void ItemSet()
    {
        ParametersAndMaths.BasicDetectionPeriod = 0.2f;
        ParametersAndMaths.BasicBearingError    = 0.75f;
        ParametersAndMaths.RangeErrorFraction   = 0.01f;
        ParametersAndMaths.DetectionType        = DetectionType.Passive_Sonar;
        ParametersAndMaths.ProcessingRequired   = 2f;
    }

    #endregion

    #region main method

    public override void PerformDetection()
    {
        if (ParametersAndMaths.OnOff)
        {
            // This underwater check replaces the above-water check that the other sphere detectors
            // use.
            if (IsDetectorUnderwater())
            {
                RunEachEnemyThroughTheDetectionCode();
            }
        }
    }

    #endregion

    #region process result result

    protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        Pdet span = C.AssessPassiveSonar(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);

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
                       new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Passive Sonar", true), _locFile.Get("SpecialDescription", "Searches for under water sonar pings and ship noises in all directions except down", true)));

        if (IsDetectorAbovewater())
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunctionAboveWater", "<!Cannot function above water!>", true)), Position.Underblock);
        }
    }

    #endregion

    #region override error string

    /// <summary>
    /// Positive height gives the above-water message; a height of exactly 0 gives none, so a block
    /// at the waterline shows no error.
    /// </summary>
    public override string ErrorStringFlowdown => GameWorldPosition.y > 0 ? _locFile.Get("Error_CannotFunctionAboveWater", "<!Cannot function above water!>", true) : "";

    #endregion

    #region techinfo

    public override BlockTechInfo GetTechInfo() => base.GetTechInfo()
                                                       .AddStatement(_locFile.Get("TechInfo_DetectMissileSonarBuoys", "Can detect missile sonar buoys and torpedo active sonar seekers", true));

    #endregion
}
