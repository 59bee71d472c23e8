/*
 * Pushes the construct along this block's up axis to pitch it, with a force that scales with speed
 * along the block's forward axis. ItemSet sizes the force per unit speed from the block's
 * footprint, and BlockStart sets the responder's pitch defaults. RunControl turns controller
 * stimuli into +1 or -1 requests on the responder, and AssessResponse turns the resulting value f
 * into a force request to platform physics. Secondary builds the editor window, and AppendToolTip
 * adds the block's name and an upside-down warning.
 */
using System.Linq;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// A block that controls the pitch of an aircraft
/// </summary>
public class AirElevator : BlockWithControlAndGovernedVariable, IControlSurface, IPowerScale
{
    /// <summary>
    /// The word file for this block
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// The static constructor runs once, before the type is first used, so every instance shares
    /// one loaded word file.
    /// </summary>
    static AirElevator()
    {
        _locFile = Loc.GetFile("ControlSurface_AirElevator");
    }

    /// <summary>
    /// Only a starting value, because ItemSet replaces it with a size-scaled figure.
    /// </summary>
    public float _forcePerSpeed = 0.8f;

    public override void ItemSet()
    {
        base.ItemSet();
        // Scales the per-square-metre constant by the number of array positions the item covers,
        // so a block covering 3 positions gets three times the force of a one-position block.
        _forcePerSpeed = StaticPhysics.ForcePerSpeedPerMetreSquaredForOneAxisControlSurface * item.SizeInfo.ArrayPositionsUsed;
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // Only pitch is given a scale of 1 and a response type here, so pitch commands drive this
        // surface by default.
        Responder.PitchScale.AlterDefault(1f);
        Responder.PitchResponseType.AlterDefault(ResponseType.PartAuthority);
    }

    public override bool BlocksPropulsion(Block B)
    {
        // Collinear accepts either sign, so a block facing along this block's up axis or against
        // it counts as blocked.
        return Vector3i.Collinear(B.LocalForward, LocalUp);
    }

    protected override void AssessResponse(ISectorTimeStep dt, float f)
    {
        // A zero response produces no force, so no pooled force is acquired.
        if (f == 0f)
        {
            return;
        }

        // The magnitude is used, so moving backwards does not flip the force and only the sign of
        // f sets its direction.
        var velocityAsPartSeesIt = Mathf.Abs(MainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(GameWorldForwards));
        // Positive f pushes along negative up. For example, f = 0.5, speed 100, force per speed 2
        // and altitude modifier 1 give 100 units of force along -GameWorldUp, applied at the
        // block's centre.
        var fpool = ForcePools.Global.Acquire().Initialise((-GameWorldUp * f) * (velocityAsPartSeesIt * _forcePerSpeed * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier), CenterOfBlockInGameWorldSpace(), enumForceType.Optional);
        MainConstruct.PlatformPhysicsRestricted.RequestForce(fpool);
    }

    protected override void RunControl(StimulusDirection stimDirection)
    {
        // Positive gives +1, and every other stimulus direction falls through to -1.
        if (stimDirection == StimulusDirection.Positive)
        {
            Responder.InstantRequest.AddRequest(1f, PropulsionRequestType.Axial);

            return;
        }

        Responder.InstantRequest.AddRequest(-1f, PropulsionRequestType.Axial);
    }

    public override BlockTechInfo GetTechInfo()
    {
        // Reports the size-scaled figure set by ItemSet.
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerSpeed", "Force per speed [m/s]"), _forcePerSpeed).AddStatement(_locFile.Get("TechInfo_ForceAppliedUpDown", "Forces are always applied in the up and down directions of this component. When nose up command received this component will apply force downwards and visa versa."));
    }

    public override void Secondary(Transform T)
    {
        ResponderUi responderUi = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Elevator Editor"));
        responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_ElevatorResponse", "Elevator Response")));
        responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_ElevatorAdvOptions", "Elevator Adv. Controller Options")));
        // Adds a slider bounded from -1 to 1 to the first screen. It reads and writes the governed
        // resting value, and its label also shows the live control value, both rounded by
        // Rounding.R3.
        responderUi.AddExtraBuilder(delegate (ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_ElevatorSetting", "Elevator setting"), new ToolTip(_locFile.Get("Section_ElevatorSetting_Tip", "Adjust the elevator setting  from -1 (down force) to 1 (up force).")));
            ScreenSegmentTable settingTable = window.AllScreens[0].CreateTableSegment(1, 1);
            settingTable.SqueezeTable = false;
            settingTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => (float)I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent", "Resting <<elevator>> {0}, current <<elevator>> {1}", Rounding.R3((float)I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate (AdvRespondingModuleVariableGoverner I, float f)
            {
                // Writes straight into the governed value, which is the resting setting the label
                // reports.
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set elevator from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip", "Set the elevator (-1 = down force) (1 = up force)"))), new string[] { "elevator" }));
        });
        // Called after the sections and the builder are registered.
        responderUi.ActivateGui(GuiActivateType.Reset);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Standard, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Air Elevator"), _locFile.Get("SpecialDescription", "Usually placed at the rear to control the pitch of the aircraft")));

        // A negative dot product means the block's up points against the construct's up. The small
        // margin means a block mounted sideways (dot 0) gets no warning, while a fully flipped
        // block (dot -1) does.
        if (Vector3.Dot(GameWorldUp, MainConstruct.worldUp) < -0.02)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_MightBeUpsideDown", "<!Is the elevator upside down with respect to the plane? Its forces will be reversed.!>")), Position.Lowest);
        }
    }

}
