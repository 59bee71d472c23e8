/*
 * Sail component that acts as a winch control and a node member. Up or down stimuli, from controls
 * or drive, push a responder's governed value. The responder's callback then eases WinchSetting
 * toward its output, and SailBlock reads WinchSetting through the node. During a feeler pass the
 * winch reports its position and becomes the mast winch if it is above the governing block,
 * otherwise the boom winch. Q opens an editor for the responder, the control module and the
 * resting winch value.
 */
using System.Collections.Generic;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

public class SailWinch : SailComponent, ISailWinch
{

    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
    static SailWinch()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Sails_Winch");
    }
    public AdvStimuliiModule Control { get; set; } = new AdvStimuliiModule(93);
    public AdvRespondingModuleVariableGoverner Responder { get; set; } = new AdvRespondingModuleVariableGoverner(1);

    /// <summary>
    /// Starts fully out at 1. SailBlock uses it as the sail's winch fraction, so 0 means no sail
    /// area.
    /// </summary>
    public float WinchSetting { get; set; } = 1f;

    public override void ComponentStart()
    {
        base.ComponentStart();
        Control.Configure(this, RunControl, RunControlFromDrive);
        // Wires AssessResponse as the responder's callback. The remaining numbers are passed to
        // the responder as given.
        Responder.ConfigureAdvanced(this, AssessResponse, 1f, 0f, 1f, 0.4f);
    }

    private void AssessResponse(ISectorTimeStep dt, float f)
    {
        // Moves a dt fraction of the way to the target; for example, setting 1, target 0 and dt
        // 0.02 gives 0.98. With dt at 1 or above it jumps straight there, because Lerp clamps.
        WinchSetting = UnityEngine.Mathf.Lerp(WinchSetting, f, dt.DeltaTime);
    }

    /// <summary>
    /// Uses the frame delta time, so the rate follows frame timing rather than the physics step.
    /// </summary>
    public void WinchIn()
    {
        Responder.IncreaseGovernedValue(UnityEngine.Time.deltaTime, 1f);
    }

    public void WinchOut()
    {
        Responder.DecreaseGovernedValue(UnityEngine.Time.deltaTime, 1f);
    }

    public void WinchTowards(float amount)
    {
        Responder.MoveGovernedValueTowards(amount, UnityEngine.Time.deltaTime);
    }

    protected override int ConnectionType
    {
        get
        {
            return 1;
        }
    }
    public override void FeelerFlowDown(SailFeeler feeler)
    {
        Node.ReportSailAttachment(LocalPosition);
        // A winch higher than the governing block in local y becomes the mast winch; one level
        // with it or lower becomes the boom winch. With several of one kind, the last one visited
        // wins.
        if(feeler.Node.GoverningBlock.LocalPosition.y < LocalPosition.y)
        {
            Node.mastWinch = this;
        }
        else
        {
            Node.boomWinch = this;
        }
    }
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        // The responder is added or removed on every change, but store and control registration
        // happen only on joining or leaving.
        MainConstruct.ControlsRestricted.AddRemove(change, Responder);
        if(change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.WinchStore.Add(this);
            MainConstruct.AdvStimuliiRestricted.AddControllableBlock(Control);
        }
        else if(change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.WinchStore.Remove(this);
            MainConstruct.AdvStimuliiRestricted.RemoveControllableBlock(Control);
        }
    }

    public override void SetExtraInfo(SeltaVel.Core.Serialisation.AsDouble.ExtraInfoArrayReadPackage v_)
    {
        base.SetExtraInfo(v_);
        // Passes saved extra info on to the control module, so its settings load with the block.
        Control.SetExtraInfo(v_);
    }

    protected void RunControl(StimulusDirection stimDirection)
    {
        switch (stimDirection)
        {
            case StimulusDirection.Up:
                WinchIn();
                return;
            case StimulusDirection.Down:
                WinchOut();
                return;
            default:
            return;
        }
    }

    /// <summary>
    /// The drive value is ignored; only the direction matters, as in RunControl.
    /// </summary>
    protected virtual void RunControlFromDrive(StimulusDirection stimDirection, float driveValue)
    {
        switch (stimDirection)
        {
            case StimulusDirection.Up:
                WinchIn();
                return;
            case StimulusDirection.Down:
                WinchOut();
                return;
            default:
            return;
        }
    }
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Sail winch"), _locFile.Get("SpecialDescription", "Allows you to raise or lower the sail to regulate speed"));
        tip.SetSpecial_Interaction(_locFile.Get("Return_ComplexControllerInputs", "Press <<Q>> to adjust the complex controller inputs for this block"));
    }
    public override void Secondary(UnityEngine.Transform T)
    {
        // Builds an editor with the responder and control module, plus a row inserted after the
        // numbers header.
        ResponderUi gui =  new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("Window_SailWinchEditor", "Sail Winch Editor"), null);
        gui.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_SailWinchResponse", "Sail Winch Response")));
        gui.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_SailWinchAdv", "Sail Winch Adv. Controller Options")));
        gui.AddExtraBuilder(delegate(ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_SailWinchPosition", "Sail winch position"), new ToolTip(_locFile.Get("Section_SailWinchPosition_Tip", "Adjust the winch position 0 (no sail area) to 1 (full sail area).")), InsertPosition.after_simple_numbers_header);
            ScreenSegmentTable screenSegment = window.AllScreens[0].CreateTableSegment(1, 1);
            screenSegment.SqueezeTable = false;
            // The row edits the governed resting value, clamped from 0 to 1. Its label shows the
            // resting and current control values, rounded to three places.
            screenSegment.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(0f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m((AdvRespondingModuleVariableGoverner I) => I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.01f), M.m<AdvRespondingModuleVariableGoverner>(0f), Responder, M.m((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingWinch", "Resting <<winch>> {0}, current <<winch>> {1}", Rounding.R3(I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate(AdvRespondingModuleVariableGoverner I, float f)
            {
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingWinch_Change", "Set winch from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingWinch_Tip", "Set the winch (0 = no sail area) (1 = full sail area)"))), new string[]
            {
                "winch"
            }));
            return;
        });
        gui.ActivateGui();
    }
}
