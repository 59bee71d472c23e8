/*
 * Provides the shared base for controller blocks, plus the persisted setting that holds each
 * controller's mode. While a controller belongs to a construct, it is listed in the construct's
 * ControllerStore and has LateClear registered for late updates. Both are undone when it is lost,
 * along with detaching from any controlling script. Subclasses implement InterpretTheseInputs and
 * can call WaterSimpleStuff or AirStuff, which turn held keys into control requests on the
 * construct and return a forward or backward turn sign.
 */
using System.Collections.Generic;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using UnityEngine;

public abstract class ConstructableController : Block
{
    /// <summary>
    /// Persisted settings for this controller; Type starts as waterSimple unless a subclass alters
    /// its default.
    /// </summary>
    public ControllerData Data { get; set; } = new ControllerData(1);
    public static ILocFile _locFile;
    /// <summary>
    /// The controlling script this controller is attached to, if any; it is detached when the block
    /// is lost.
    /// </summary>
    public IControllingControls ControlScript;

    /// <summary>
    /// Shared by all three drive pairs in both key handlers. Pressing both keys of a pair restarts
    /// it, and no drive increase or decrease is requested until it has run out.
    /// </summary>
    protected readonly RealTimeUntil brakeTimer = new RealTimeUntil();
    /// <summary>
    /// Duration passed to the brake timer each time a drive is stopped.
    /// </summary>
    public const float brakeTime = 0.2f;

    static ConstructableController()
    {
        _locFile = Loc.GetFile("Control_ConstructableController");
    }

    /// <summary>
    /// Run by the construct's scheduler on each late update while the block belongs to a construct;
    /// empty by default.
    /// </summary>
    protected virtual void LateClear()
    {
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            this.GetConstructable().iBlockTypeStorage.ControllerStore.Add(this);
            this.GetConstructable().SchedulerRestricted.RegisterForLateUpdate(this.LateClear);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            this.GetConstructable().iBlockTypeStorage.ControllerStore.Remove(this);
            this.GetConstructable().SchedulerRestricted.UnregisterForLateUpdate(this.LateClear);

            // A script that IsNull reports as gone is simply forgotten; a live one is asked to
            // drop this controller.
            if (this.ControlScript != null)
            {
                if (this.ControlScript.IsNull())
                {
                    this.ControlScript = null;
                }
                else
                {
                    this.ControlScript.RemoveControl(this);
                }
            }
        }
    }

    public virtual bool IsRemoteControlled()
    {
        return false;
    }

    public virtual void ChangeToMode(enumConstructableControllerModes mode)
    {
        this.Data.Type.Us = mode;
    }

    /// <summary>
    /// Called with the current key set; each subclass decides which keys it handles and what to
    /// return.
    /// </summary>
    public abstract bool InterpretTheseInputs(KeySet k);

    /// <summary>
    /// Maps the water key set to control requests, each with strength 1. Returns -1 when back is
    /// held and 1 when forward is held. If both are held, forward wins because it is checked last;
    /// with neither held, the result is 0.
    /// </summary>
    protected float WaterSimpleStuff(KeySet k)
    {
        // Water Simple Mode
        float turnRate = 0f;

        if (k.Is(KeyInputsForVehicles.WaterRightD))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.WMove, 1f);
        if (k.Is(KeyInputsForVehicles.WaterLeftA))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ActivateRightWMove, 1f);
        if (k.Is(KeyInputsForVehicles.WaterUpC))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.UpMove, 1f);
        if (k.Is(KeyInputsForVehicles.WaterDownZ))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ActivateRightUpMove, 1f);

        if (k.Is(KeyInputsForVehicles.WaterBackS))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.VMove, 1f);
            turnRate = -1f;
        }

        if (k.Is(KeyInputsForVehicles.WaterForwardW))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ActivateRightVMove, 1f);
            turnRate = 1f;
        }

        if (k.Is(KeyInputsForVehicles.WaterFacePitchLH))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnUp, 1f);
        if (k.Is(KeyInputsForVehicles.WaterFacePitchLL))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnDown, 1f);
        if (k.Is(KeyInputsForVehicles.WaterFaceYawLH))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnLeft, 1f);
        if (k.Is(KeyInputsForVehicles.WaterFaceYawLL))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnRight, 1f);
        if (k.Is(KeyInputsForVehicles.WaterFaceRollLL))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnClockwise, 1f);

        // Holding both keys of a pair stops that drive and restarts the brake timer. The timer is
        // shared and checked right after, so the later pairs in the same call skip their
        // adjustments too. Example: both arrows held at time t, then only up from t+0.1: nothing
        // happens until t+0.2, after which IncreaseVDrive is requested.
        if (k.Both(KeyInputsForVehicles.WaterUpArrow, KeyInputsForVehicles.WaterDownArrow))
        {
            this.MainConstruct.ControlsRestricted.StopDrive(Drive.VMove);
            this.brakeTimer.Now(brakeTime);
        }
        else if (this.brakeTimer.Happened)
        {
            if (k.Is(KeyInputsForVehicles.WaterDownArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.DecreaseVDrive, 1f);
            if (k.Is(KeyInputsForVehicles.WaterUpArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.IncreaseVDrive, 1f);
        }

        if (k.Both(KeyInputsForVehicles.WaterRightArrow, KeyInputsForVehicles.WaterLeftArrow))
        {
            this.MainConstruct.ControlsRestricted.StopDrive(Drive.WMove);
            this.brakeTimer.Now(brakeTime);
        }
        else if (this.brakeTimer.Happened)
        {
            if (k.Is(KeyInputsForVehicles.WaterLeftArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.DecreaseWDrive, 1f);
            if (k.Is(KeyInputsForVehicles.WaterRightArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.IncreaseWDrive, 1f);
        }

        // The roll arrow pair acts on the UpMove drive.
        if (k.Both(KeyInputsForVehicles.WaterRollRightArrow, KeyInputsForVehicles.WaterRollLeftArrow))
        {
            this.MainConstruct.ControlsRestricted.StopDrive(Drive.UpMove);
            this.brakeTimer.Now(brakeTime);
        }
        else if (this.brakeTimer.Happened)
        {
            if (k.Is(KeyInputsForVehicles.WaterRollLeftArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.DecreaseUpDrive, 1f);
            if (k.Is(KeyInputsForVehicles.WaterRollRightArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.IncreaseUpDrive, 1f);
        }

        // These four keys also feed scope signals in the complex controller; here they become
        // control requests instead.
        if (k.Is(KeyInputsForVehicles.NumL))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ToggleLScope, 1f);
        }

        if (k.Is(KeyInputsForVehicles.NumSemicolon))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ScanStarboard, 1f);
        }

        if (k.Is(KeyInputsForVehicles.NumP))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.RollSimpleController, 1f);
        }

        if (k.Is(KeyInputsForVehicles.NumK))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.PitchSimpleController, 1f);
        }

        return turnRate;
    }

    /// <summary>
    /// Same structure as WaterSimpleStuff but with the non-water key set: the same requests, the
    /// same turn sign rule and the same shared brake timer.
    /// </summary>
    protected float AirStuff(KeySet k)
    {
        float turnRate = 0f;

        if (k.Is(KeyInputsForVehicles.RightD))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.WMove, 1f);
        if (k.Is(KeyInputsForVehicles.LeftA))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ActivateRightWMove, 1f);
        if (k.Is(KeyInputsForVehicles.UpC))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.UpMove, 1f);
        if (k.Is(KeyInputsForVehicles.DownZ))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ActivateRightUpMove, 1f);

        if (k.Is(KeyInputsForVehicles.BackS))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.VMove, 1f);
            turnRate = -1f;
        }

        if (k.Is(KeyInputsForVehicles.ForwardW))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ActivateRightVMove, 1f);
            turnRate = 1f;
        }

        if (k.Is(KeyInputsForVehicles.FacePitchLH))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnUp, 1f);
        if (k.Is(KeyInputsForVehicles.FacePitchLL))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnDown, 1f);
        if (k.Is(KeyInputsForVehicles.FaceYawLH))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnLeft, 1f);
        if (k.Is(KeyInputsForVehicles.FaceYawLL))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnRight, 1f);
        if (k.Is(KeyInputsForVehicles.FaceRollLL))
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.TurnClockwise, 1f);

        // As in the water handler, a stop here also blocks the remaining pair adjustments in this
        // call until the timer runs out.
        if (k.Both(KeyInputsForVehicles.UpArrow, KeyInputsForVehicles.DownArrow))
        {
            this.MainConstruct.ControlsRestricted.StopDrive(Drive.VMove);
            this.brakeTimer.Now(brakeTime);
        }
        else if (this.brakeTimer.Happened)
        {
            if (k.Is(KeyInputsForVehicles.DownArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.DecreaseVDrive, 1f);
            if (k.Is(KeyInputsForVehicles.UpArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.IncreaseVDrive, 1f);
        }

        if (k.Both(KeyInputsForVehicles.RightArrow, KeyInputsForVehicles.LeftArrow))
        {
            this.MainConstruct.ControlsRestricted.StopDrive(Drive.WMove);
            this.brakeTimer.Now(brakeTime);
        }
        else if (this.brakeTimer.Happened)
        {
            if (k.Is(KeyInputsForVehicles.LeftArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.DecreaseWDrive, 1f);
            if (k.Is(KeyInputsForVehicles.RightArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.IncreaseWDrive, 1f);
        }

        if (k.Both(KeyInputsForVehicles.RollRightArrow, KeyInputsForVehicles.RollLeftArrow))
        {
            this.MainConstruct.ControlsRestricted.StopDrive(Drive.UpMove);
            this.brakeTimer.Now(brakeTime);
        }
        else if (this.brakeTimer.Happened)
        {
            if (k.Is(KeyInputsForVehicles.RollLeftArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.DecreaseUpDrive, 1f);
            if (k.Is(KeyInputsForVehicles.RollRightArrow))
                this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.IncreaseUpDrive, 1f);
        }

        if (k.Is(KeyInputsForVehicles.NumL))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ToggleLScope, 1f);
        }

        if (k.Is(KeyInputsForVehicles.NumSemicolon))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.ScanStarboard, 1f);
        }

        if (k.Is(KeyInputsForVehicles.NumP))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.RollSimpleController, 1f);
        }

        if (k.Is(KeyInputsForVehicles.NumK))
        {
            this.MainConstruct.ControlsRestricted.MakeRequest(ControlType.PitchSimpleController, 1f);
        }

        return turnRate;
    }
}

/// <summary>
/// Persisted controller settings keyed by the unique id passed in; ConstructableController uses id
/// 1.
/// </summary>
public class ControllerData : PrototypeSystem
{
    public ControllerData(uint uniqueId)
        : base(uniqueId)
    {
    }

    /// <summary>
    /// The serialised controller mode, scraped as local variable 0 with a localised label, with
    /// waterSimple as its starting value.
    /// </summary>
    [LocalVariableScraped(0, "###Control_ConstructableController.Attribute_Type","Type","The type of the controller")]
    public Var<enumConstructableControllerModes> Type { get; set; } = new Var<enumConstructableControllerModes>(enumConstructableControllerModes.waterSimple);
}
