/*
 * A control station that runs the air-mode vehicle controls and also drives spin joints from the
 * same keys. Up and down move the vertical joints, left and right the left-right joints, and
 * primary and secondary the forward-backward joints. Pressing primary and secondary together stops
 * every spin joint and blocks forward-backward input for a quarter second. The mode is pinned to
 * spinblock both at start and on any mode change.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
public class SpinBlockController : ConstructableController
{
    public static ILocFile _locFile
        = Loc.GetFile("Control_SpinBlockController");
    /// <summary>
    /// The Time.time value until which forward-backward spin input is ignored after a full stop.
    /// </summary>
    private float _stoppedUntil;

    public override void BlockStart()
    {
        base.BlockStart();
        Data.Type.AlterDefault(enumConstructableControllerModes.spinblock);
    }

    public override bool InterpretTheseInputs(SeltaVel.Common.Controls.KeySet k)
    {
        this.AirStuff(k);
        ConstructableControl constructableControl;
        // Spin joint commands are only issued when the construct's controls are a
        // ConstructableControl; the air-mode handling above runs either way.
        if ((constructableControl = (this.MainConstruct.ControlsRestricted as
                ConstructableControl)) != null)
        {
            if (k.Is(SeltaVel.PlayerProfiles.KeyInputsForVehicles.Up))
            {
                constructableControl.VerticalSpinJointIncrease();
            }
            if (k.Is(SeltaVel.PlayerProfiles.KeyInputsForVehicles.Down))
            {
                constructableControl.VerticalSpinJointDecrease();
            }
            if (k.Both(SeltaVel.PlayerProfiles.KeyInputsForVehicles.Primary,
                    SeltaVel.PlayerProfiles.
                        KeyInputsForVehicles.Secondary))
            {
                constructableControl.AllSpinJointStop();
                // This is set before the check below in the same call, so held primary and
                // secondary keys do not also drive forward-backward now. Example: a stop at t=10
                // sets 10.25; primary alone at 10.2 does nothing, and at 10.3 it increases.
                _stoppedUntil = Time.time + 0.25f;
            }
            if (k.Is(SeltaVel.PlayerProfiles.KeyInputsForVehicles.Left))
            {
                constructableControl.LeftRightSpinJointIncrease();
            }
            if (k.Is(SeltaVel.PlayerProfiles.KeyInputsForVehicles.Right))
            {
                constructableControl.LeftRightSpinJointDecrease();
            }
            // Forward-backward input is only acted on once the stop window has passed.
            if (Time.time > _stoppedUntil)
            {
                if (k.Is(SeltaVel.PlayerProfiles.KeyInputsForVehicles
                            .Primary))
                {
                    constructableControl.ForwardBackwardSpinJointIncrease();
                }
                if (k.Is(SeltaVel.PlayerProfiles.KeyInputsForVehicles
                            .Secondary))
                {
                    constructableControl.ForwardBackwardSpinJointDecrease();
                }
            }
        }
        return k.SomethingDone;
    }

    public override void ChangeToMode(enumConstructableControllerModes mode)
    {
        // The requested mode is ignored, and the controller always stays in spinblock mode.
        Data.Type.Us = enumConstructableControllerModes.spinblock;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName",
                "Spin block controller", true), _locFile.Get("SpecialDescription",
                "Vehicle Controller in Air Mode plus bespoke Spin Block controls for pitch, yaw and forward motion.",
                true));
        tip.InfoOnly = true;
    }

    public override BlockTechInfo GetTechInfo() {
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_VehicleController", "Like the Vehicle Controller in Air Mode.", true)).AddStatement(_locFile.Get("TechInfo_FacingSpinBlocks", "Yaw left and right commands also invoke left and right facing spin blocks.", true)).AddStatement(_locFile.Get("TechInfo_InvokeVerticalSpinBlocks", "Pitch up and down commands also invoke vertical  spin blocks.", true)).AddStatement(_locFile.Get("TechInfo_InvokeForwardsFacingSpinBlocks", "Primary up and down commands also invoke forwards facing spin blocks.", true));
    }
     
}
