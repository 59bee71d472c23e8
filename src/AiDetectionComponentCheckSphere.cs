/*
 * Base for all-round detectors that split the space around the block into sectors and allow
 * detection in a sector only when a line of sight out of the vehicle that way is clear. While the
 * block belongs to a construct, the restricted scheduler runs TestObstruction five times a second.
 * It casts rays forwards, backwards, right, left and up from one raised point and stores one
 * nullable flag per direction. RequirementsChecking calls CanSeeThisDirection, which maps the
 * enemy direction to a single sector and reads its flag, and only then hands the enemy to the
 * subclass's RunDetectionOnThisVehicle. The tooltip lists each direction currently known to be
 * blocked.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Detection.Datas;

public abstract class AiDetectionComponentCheckSphere : AiDetectionComponent
{
    #region locfile

    public new static ILocFile _locFile = Loc.GetFile("Detection_ComponentCheckSphere");

    #endregion

    #region Obstruction

    /// <summary>
    /// Each flag is null until the first test. CanSeeThisDirection accepts only false and the
    /// tooltip reports only true, so an untested block sees nothing and shows no warning. There is
    /// no downward flag.
    /// </summary>
    protected bool?viewObstructedForward  = null;
    protected bool?viewObstructedBackward = null;
    protected bool?viewObstructedRight    = null;
    protected bool?viewObstructedLeft     = null;
    protected bool?viewObstructedUp       = null;

    protected virtual void TestObstruction(ITimeStep dt)
    {
        // All five rays start from one point, raised above the block's position by SizePos.y along
        // its up axis.
        Vector3 forwards = GameWorldForwards,
                right    = GameWorldRight,
                position = GameWorldPosition + GameWorldUp * item.SizeInfo.SizePos.y;

        viewObstructedForward  = LineOfSightObstructed(position, forwards);
        viewObstructedBackward = LineOfSightObstructed(position, -forwards);
        viewObstructedRight    = LineOfSightObstructed(position, right);
        viewObstructedLeft     = LineOfSightObstructed(position, -right);
        viewObstructedUp       = LineOfSightObstructed(position, GameWorldUp);
    }

    #endregion

    #region register

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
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
                                                                     _locFile
                                                                        .Get("TechInfo_UnobstructedLine",
                                                                             "Needs an unobstructed line of sight directly out of the vehicle in the forwards, backwards, left, right and upwards direction in order to enable detection in those directions.",
                                                                             true));

    #endregion

    #region tooltip

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        ProTipSegment_LinesOfText IR = new ProTipSegment_LinesOfText(500);

        if (viewObstructedForward == true)
        {
            AddErrorMessage(IR, LocalForward);
        }

        if (viewObstructedBackward == true)
        {
            AddErrorMessage(IR, -LocalForward);
        }

        if (viewObstructedRight == true)
        {
            AddErrorMessage(IR, LocalRight);
        }

        if (viewObstructedLeft == true)
        {
            AddErrorMessage(IR, -LocalRight);
        }

        if (viewObstructedUp == true)
        {
            AddErrorMessage(IR, LocalUp);
        }

        // Lines are gathered in one segment, which is added only if some direction was reported,
        // so a fully clear view adds nothing to the tip.
        if (IR.HasBeenUsed)
        {
            tip.Add(IR, Position.Underblock);
        }
    }

    /// <summary>
    /// The wording is chosen by which unit axis the vector equals, so it follows the value of
    /// LocalForward, LocalRight or LocalUp rather than which ray was blocked. A vector equal to
    /// none of the six adds no line.
    /// </summary>
    private void AddErrorMessage(ProTipSegment_LinesOfText IR, Vector3i direction)
    {
        if (direction == Vector3i.forward)
        {
            IR.AddExtraLine(_locFile.Get("Error_ForwardDirectionIsDisabled", "<b>Line of sight <color=red>forwards</color> out of the vehicle is blocked so detection in this direction is <color=red>disabled</color></b>", true));
        }
        else if (direction == Vector3i.back)
        {
            IR.AddExtraLine(_locFile.Get("Error_BackwardsDirectionIsDisabled", "<b>Line of sight <color=red>backwards</color> out of the vehicle is blocked so detection in this direction is <color=red>disabled</color></b>", true));
        }
        else if (direction == Vector3i.right)
        {
            IR.AddExtraLine(_locFile.Get("Error_RightDirectionIsDisabled", "<b>Line of sight <color=red>right</color> out of the vehicle is blocked so detection in this direction is <color=red>disabled</color></b>", true));
        }
        else if (direction == Vector3i.left)
        {
            IR.AddExtraLine(_locFile.Get("Error_LeftDirectionIsDisabled", "<b>Line of sight <color=red>left</color> out of the vehicle is blocked so detection in this direction is <color=red>disabled</color></b>", true));
        }
        else if (direction == Vector3i.up)
        {
            IR.AddExtraLine(_locFile.Get("Error_UpDirectionIsDisabled", "<b>Line of sight <color=red>upwards</color> out of the vehicle is blocked so detection in this direction is <color=red>disabled</color></b>", true));
        }
        else if (direction == Vector3i.down)
        {
            IR.AddExtraLine(_locFile.Get("Error_DownDirectionIsDisabled", "<b>Line of sight <color=red>downwards</color> out of the vehicle is blocked so detection in this direction is <color=red>disabled</color></b>", true));
        }
    }

    #endregion

    #region requirements check

    protected override void RequirementsChecking(DetectionCheckRequirements requirements, IMainConstructBlock C, Vector3 ourP, Vector3 enemyCom, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
    {
        // Only the sector test on the centre-of-mass direction gates detection here; the
        // requirements argument and the position arguments are not consulted.
        bool toDetect = CanSeeThisDirection(directionToEnemyCom);

        if (toDetect)
        {
            RunDetectionOnThisVehicle(C, directionToEnemyCom, rangeToEnemyCom, directionToEnemyBlock, rangeToEnemyBlock);
        }
    }

    #endregion

    #region can detect test

    public override bool CanSeeThisDirection(Vector3 directionToEnemyCom)
    {
        // Working in the block's own frame makes pitch and yaw relative to where the block faces,
        // matching the rays cast along its axes.
        Vector3 direction = directionToEnemyCom.GlobalDirectionToLocalDirection(GameWorldRotation);
        // Unity's Euler angles from LookRotation run from 0 to 360; positive x means below the
        // horizontal and positive y means to the right.
        Vector3 angles    = Quaternion.LookRotation(direction).eulerAngles;

        // The sector tests below compare against signed bounds, so these values are read as angles
        // between -180 and 180.
        float pitch = Angles.FixRot180To180(angles.x);
        float yaw   = Angles.FixRot180To180(angles.y);

        bool seeThisDirection;

        // There is no downward ray, so anything more than 45 degrees below the block is never
        // seen. Example: an enemy 60 degrees below gives pitch 60 and returns false whatever the
        // flags say.
        if (pitch > 45)
        {
            seeThisDirection = false;
        }
        else if (pitch < -45)
        {
            seeThisDirection = viewObstructedUp == false;
        }
        else if (yaw < -135 || yaw >= 135)
        {
            seeThisDirection = viewObstructedBackward == false;
        }
        else if (yaw < -45)
        {
            seeThisDirection = viewObstructedLeft == false;
        }
        else if (yaw < 45)
        {
            seeThisDirection = viewObstructedForward == false;
        }
        else
        {
            // Only yaw from 45 up to 135 reaches here; an enemy level and directly to the right
            // gives yaw 90 and reads the right flag.
            seeThisDirection = viewObstructedRight == false;
        }

        return seeThisDirection;
    }

    #endregion
}
