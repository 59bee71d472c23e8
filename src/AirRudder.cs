/*
 * Pushes the construct along this block's right axis to yaw it, with a force that scales with the
 * construct's forward velocity. ItemSet sizes the force per unit speed from the block's footprint,
 * and BlockStart sets the responder's yaw defaults. RunControl turns controller stimuli into +1 or
 * -1 requests on the responder, and AssessResponse turns the resulting value f into a force
 * requested from platform physics at the block's centre. Secondary builds the editor window with a
 * resting-setting slider, and AppendToolTip adds a name and an upside-down warning.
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

public class AirRudder : BlockWithControlAndGovernedVariable, IControlSurface, IPowerScale
{
    /// <summary>
    /// The word file for this block
    /// </summary>
    public static ILocFile _locFile;

    /// <summary>
    /// The static constructor loads the shared word file once, before the type is first used.
    /// </summary>
    static AirRudder()
    {
        _locFile = Loc.GetFile("ControlSurface_AirRudder");
    }

    /// <summary>
    /// Overwritten by ItemSet with a size-scaled value.
    /// </summary>
    public float _forcePerSpeed = 0.8f;

    public override void ItemSet()
    {
        base.ItemSet();
        // The force per speed grows linearly with the positions used: 2 positions give twice the
        // one-position constant.
        _forcePerSpeed = StaticPhysics.ForcePerSpeedPerMetreSquaredForOneAxisControlSurface * item.SizeInfo.ArrayPositionsUsed;
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // Yaw is the only axis given a scale of 1 and a response type, so yaw commands drive this
        // surface by default.
        Responder.YawScale.AlterDefault(1f);
        Responder.YawResponseType.AlterDefault(ResponseType.PartAuthority);
    }

    public override bool BlocksPropulsion(Block B)
    {
        // Blocks propulsion from B when B points along either direction of this block's right
        // axis, the axis its force acts on.
        return Vector3i.Collinear(B.LocalForward, LocalRight);
    }

    protected override void AssessResponse(ISectorTimeStep dt, float f)
    {
        // Exits early so a zero response creates no pooled force.
        if (f == 0f)
        {
            return;
        }

        // Unlike the elevator, this velocity keeps its sign, so moving backwards reverses the
        // force for the same f.
        var velocityAsPartSeesIt = MainConstruct.PartPhysicsRestricted.iVelocities.ForwardVelocity;
        // Positive f pushes along negative right. For example, f = 1, forward velocity 50,
        // modifier 1 and force per speed 2 give 100 units of force along -GameWorldRight.
        var fpool = ForcePools.Global.Acquire().Initialise((-GameWorldRight * f) * (velocityAsPartSeesIt * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier * _forcePerSpeed), CenterOfBlockInGameWorldSpace(), enumForceType.Optional);
        MainConstruct.PlatformPhysicsRestricted.RequestForce(fpool);
    }

    protected override void RunControl(StimulusDirection stimDirection)
    {
        // Positive gives +1, and any other stimulus direction gives -1.
        if (stimDirection == StimulusDirection.Positive)
        {
            Responder.InstantRequest.AddRequest(1f, PropulsionRequestType.Axial);

            return;
        }

        Responder.InstantRequest.AddRequest(-1f, PropulsionRequestType.Axial);
    }

    public override BlockTechInfo GetTechInfo()
    {
        // Shows the force per speed set by ItemSet, so it reflects the block's size.
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerSpeed", "Force per speed [m/s]"), _forcePerSpeed).AddStatement(_locFile.Get("TechInfo_ForceAppliedUpDown", "Forces are applied in the left and right directions of this component. When a yaw left command is received this component will apply force right and vice versa."));
    }

    public override void Secondary(Transform T)
    {
        ResponderUi responderUi = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Air rudder Editor"));
        responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_RudderResponse", "Rudder Response")));
        responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_RudderAdvOptions", "Rudder Adv. Controlller Options")));
        // Adds a -1 to 1 slider on the first screen that edits the governed resting value, with a
        // label showing both the resting value and the live control value.
        responderUi.AddExtraBuilder(delegate (ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_RudderSetting", "Rudder setting"), new ToolTip(_locFile.Get("Section_RudderSetting_Tip", "Adjust the rudder setting  from -1 (turn left) to 1 (turn right).")));
            ScreenSegmentTable settingTable = window.AllScreens[0].CreateTableSegment(1, 1);
            settingTable.SqueezeTable = false;
            settingTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => (float)I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent", "Resting <<rudder>> {0}, current <<rudder>> {1}", Rounding.R3((float)I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate (AdvRespondingModuleVariableGoverner I, float f)
            {
                // Stores the slider value as the resting setting that the label reads back.
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set rudder from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip", "Set the rudder (-1 = down force) (1 = up force)"))), new string[] { "rudder" }));
        });
        // Runs after the sections and the builder are added.
        responderUi.ActivateGui(GuiActivateType.Reset);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Standard, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Air Rudder"), _locFile.Get("SpecialDescription", "Usually placed at the rear to control the yaw of the aircraft")));

        // Tests the block's up axis against the construct's up, not its right axis. A flipped
        // block (dot near -1) is warned, while one tilted onto its side (dot 0) is not.
        if (Vector3.Dot(GameWorldUp, MainConstruct.worldUp) < -0.02)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_MightBeUpsideDown", "<!Is the rudder upside down with respect to the plane? Its forces will be reversed.!>")), Position.Lowest);
        }
    }

}
