/*
 * Base for forward-looking detectors that gate detection on one line-of-sight ray cast straight
 * forwards out of the vehicle. When the block becomes available to a construct, StateChanged
 * registers TestObstruction with the restricted scheduler at five calls a second, and it
 * unregisters the test when the block or construct is lost. Each run refreshes viewObstructed. The
 * tooltip, the error string and CanSeeThisDirection all read that shared flag, and
 * CanSeeThisDirection also requires the enemy's centre of mass to lie in the subclass's field of
 * regard.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Detection.Datas;

public abstract class AiDetectionComponentCheckForwards : AiDetectionComponent
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("Detection_ComponentCheckForwards");

    #endregion

    #region Obstruction

    /// <summary>
    /// Null until TestObstruction first runs. Null counts as blocked in CanSeeThisDirection and in
    /// the tooltip, but it raises no error string, which needs true.
    /// </summary>
    protected bool?viewObstructed = null;

    protected virtual void TestObstruction(ITimeStep dt)
    {
        var direction = GameWorldForwards;
        // The ray starts ahead of the block's position by SizePos.z along its forward axis and is
        // cast in that same forward direction.
        var position  = GameWorldPosition + direction * (float)item.SizeInfo.SizePos.z;

        viewObstructed = LineOfSightObstructed(position, direction);
    }

    #endregion

    #region register

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            // Without this registration the flag never leaves null, so the block would never see
            // anything.
            MainConstruct.SchedulerRestricted.RegisterFor5PerSecond(TestObstruction);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.SchedulerRestricted.UnregisterFor5PerSecond(TestObstruction);
        }
    }

    #endregion

    #region techinfo

    public override BlockTechInfo GetTechInfo() => base.GetTechInfo()
                                                       .AddStatement(
                                                                     _locFile.Get("TechInfo_SightDirectlyForwards",
                                                                         "Needs an unobstructed line of sight directly forwards out of the vehicle in order to facilitate detections in its quadrant", true));

    #endregion

    #region tooltip

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        if (viewObstructed == false)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_DetectionIsEnabled", "<b>Clear line of sight out of the vehicle so detection is enabled</b>", true)), Position.Underblock);
        }
        else
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_DetectionIsDisabled", "<b>Line of sight out of the vehicle is blocked so detection is <color=red>disabled</color></b>", true)), Position.Underblock);
        }
    }

    #endregion

    #region override error string

    public override string ErrorStringFlowdown => viewObstructed == true ? _locFile.Get("Error_ViewObstructed", "View out of vehicle obstructed so detection disabled", true) : "";

    #endregion

    #region can detect test

    /// <summary>
    /// Adding the direction to the block's position turns it into a world point for
    /// IsInFieldOfView.
    /// </summary>
    public override bool CanSeeThisDirection(Vector3 directionToEnemyCom) => viewObstructed == false && GetFieldOfRegardInfo().IsInFieldOfView(GameWorldPosition + directionToEnemyCom);

    #endregion
}
