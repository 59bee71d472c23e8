/*
 * Defines a control surface block with separate yaw and pitch channels. Each channel pairs a
 * responder, which turns its control value into a force on the construct each step, with an
 * advanced stimulus module, which turns Up and Down stimuli into instant +1 and -1 requests on
 * that responder. BlockStart wires the callbacks and identifiers, and StateChanged adds the four
 * modules to the construct's registries or removes them. ItemSet computes the force-per-speed
 * value that both force callbacks read. The secondary action opens an editor for both responders,
 * with extra sliders for their resting values.
 */
using System;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Forces;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class Tailplane : Block, IControlSurface, IPowerScale
{
    /// <summary>
    /// Its Identifier is set to 0 in BlockStart, which is the value GetResponderNeighbour matches
    /// against.
    /// </summary>
    public AdvRespondingModuleVariableGoverner ResponderYaw { get; set; } = new AdvRespondingModuleVariableGoverner(742U);

    /// <summary>
    /// Its Identifier is set to 1 in BlockStart, so it stays distinguishable from the yaw
    /// responder.
    /// </summary>
    public AdvRespondingModuleVariableGoverner ResponderPitch { get; set; } = new AdvRespondingModuleVariableGoverner(743U);

    public AdvStimuliiModule ControlYaw { get; set; } = new AdvStimuliiModule(93U);

    public AdvStimuliiModule ControlPitch { get; set; } = new AdvStimuliiModule(94U);

    /// <summary>
    /// Write-only: a single value scales both responders equally.
    /// </summary>
    public float PowerScale
    {
        set
        {
            ResponderYaw.PowerScale.Us = value;
            ResponderPitch.PowerScale.Us = value;
        }
    }

    /// <summary>
    /// Returns the neighbouring tailplane's yaw or pitch stimulus module whose Identifier equals
    /// the requested one, checking yaw first. Returns null when the block in that direction is not
    /// a Tailplane or neither identifier matches.
    /// </summary>
    public override AdvStimuliiModule GetNeighbour(Vector3i localDirection, int identifier)
    {
        Tailplane tailplane = FindNeighbour(localDirection) as Tailplane;
        if (tailplane != null)
        {
            if (tailplane.ControlYaw.Identifier == identifier)
            {
                return tailplane.ControlYaw;
            }
            if (tailplane.ControlPitch.Identifier == identifier)
            {
                return tailplane.ControlPitch;
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup for responders. With the identifiers set in BlockStart, 0 finds the neighbour's
    /// yaw responder and 1 its pitch responder.
    /// </summary>
    public override AdvRespondingModule GetResponderNeighbour(Vector3i direction, int identifier)
    {
        Tailplane tailplane = FindNeighbour(direction) as Tailplane;
        if (tailplane != null)
        {
            if (tailplane.ResponderYaw.Identifier == identifier)
            {
                return tailplane.ResponderYaw;
            }
            if (tailplane.ResponderPitch.Identifier == identifier)
            {
                return tailplane.ResponderPitch;
            }
        }
        return null;
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // Both responders get the same numeric configuration but their own force callback.
        ResponderYaw.ConfigureAdvanced(this, new Action<ISectorTimeStep, float>(AssessResponseYaw), 0f, -1f, 1f, 0.5f);
        ResponderPitch.ConfigureAdvanced(this, new Action<ISectorTimeStep, float>(AssessResponsePitch), 0f, -1f, 1f, 0.5f);
        // These identifiers must differ, because neighbour lookups pick a responder by identifier
        // alone.
        ResponderYaw.Identifier = 0;
        ResponderPitch.Identifier = 1;
        // Each stimulus module gets only a direction handler; the second callback is left null.
        ControlYaw.Configure(this, new Action<StimulusDirection>(RunControlYaw), null);
        ControlPitch.Configure(this, new Action<StimulusDirection>(RunControlPitch), null);
        // On the main construct the rotation is reset to identity, which keeps the surface aligned
        // with vehicle forwards as the tech info states. On a subconstruct the placed rotation is
        // kept.
        if (!IsOnSubConstructable)
        {
            base.LocalRotation = Quaternion.identity;
        }
        // Only the yaw responder gets a yaw-scale default and only the pitch responder a
        // pitch-scale default, each 1 with percentage response.
        ResponderYaw.YawScale.AlterDefault(1f);
        ResponderYaw.YawResponseType.AlterDefault(ResponseType.Percentage);
        ResponderPitch.PitchScale.AlterDefault(1f);
        ResponderPitch.PitchResponseType.AlterDefault(ResponseType.Percentage);
    }

    /// <summary>
    /// Lets propulsion from B through only when B's forward axis lies on the same line as this
    /// block's, facing either way.
    /// </summary>
    public override bool BlocksPropulsion(Block B)
    {
        return !Vector3i.Collinear(B.LocalForward, base.LocalForward);
    }

    /// <summary>
    /// The force is 0.5 × f × forward velocity × _forcePerSpeed × altitude modifier along the
    /// construct's right axis, applied at the block's position. For example, f = 1, speed 100,
    /// _forcePerSpeed 2 and modifier 1 give a magnitude of 100. A negative forward velocity flips
    /// the direction.
    /// </summary>
    private void AssessResponseYaw(ISectorTimeStep dt, float f)
    {
        float forwardVelocity = base.MainConstruct.PartPhysicsRestricted.iVelocities.ForwardVelocity;
        MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(0.5f * -this.MainConstruct.worldRight * f * forwardVelocity * this._forcePerSpeed * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier, GameWorldPosition, enumForceType.Acceleration));
    }

    /// <summary>
    /// Same as yaw but along the construct's up axis and without the extra 0.5 factor, so at equal
    /// settings pitch force is twice the yaw force.
    /// </summary>
    private void AssessResponsePitch(ISectorTimeStep dt, float f)
    {
        float forwardVelocity = base.MainConstruct.PartPhysicsRestricted.iVelocities.ForwardVelocity;
        MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(-this.MainConstruct.worldUp * f * forwardVelocity * this._forcePerSpeed * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier, GameWorldPosition, enumForceType.Acceleration));
    }

    public override void StateChanged(IBlockStateChange change)
    {
        // Each state change adds the two responders and two stimulus modules to the construct's
        // registries or removes them, so they stay in step with the block.
        base.StateChanged(change);
        MainConstruct.ControlsRestricted.AddRemove(change, ResponderYaw, ResponderPitch);
        MainConstruct.AdvStimuliiRestricted.AdvStimuliiModules.AddRemove(change, ControlYaw);
        MainConstruct.AdvStimuliiRestricted.AdvStimuliiModules.AddRemove(change, ControlPitch);
    }

    public override void ItemSet()
    {
        base.ItemSet();
        // Scales with the cells the item occupies. For example, 3 array positions give 1.5 × the
        // constant. Until this runs the field is 0 and both callbacks produce zero force.
        _forcePerSpeed = 0.5f * StaticPhysics.ForcePerSpeedPerMetreSquaredForOneAxisControlSurface * item.SizeInfo.ArrayPositionsUsed;
    }

    /// <summary>
    /// Up adds an instant +1 request and Down adds -1. Static and any other direction add nothing.
    /// </summary>
    private void RunControlYaw(StimulusDirection direction)
    {
        switch (direction)
        {
            case StimulusDirection.Up:
                ResponderYaw.InstantRequest.AddRequest(1f, PropulsionRequestType.Default);
                return;
            case StimulusDirection.Static:
                break;
            case StimulusDirection.Down:
                ResponderYaw.InstantRequest.AddRequest(-1f, PropulsionRequestType.Default);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Same mapping as yaw, but the requests go to the pitch responder.
    /// </summary>
    private void RunControlPitch(StimulusDirection direction)
    {
        switch (direction)
        {
            case StimulusDirection.Up:
                ResponderPitch.InstantRequest.AddRequest(1f, PropulsionRequestType.Default);
                return;
            case StimulusDirection.Static:
                break;
            case StimulusDirection.Down:
                ResponderPitch.InstantRequest.AddRequest(-1f, PropulsionRequestType.Default);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Reports the current _forcePerSpeed, so the value depends on ItemSet having run.
    /// </summary>
    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerSecond", "Up/Down force per speed", true), (object)_forcePerSpeed).AddStatement(_locFile.Get("TechInfo_AlwaysForwards", "Always orientated with vehicle-forwards direction", true));
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Tailplane", true), _locFile.Get("SpecialDescription", "Placed on the tail of a plane tailplanes can control an aircraft's pitch and yaw.", true));
    }

    public override void Secondary(Transform T)
    {
        // Builds the editor listing the yaw and pitch responders and their stimulus modules, in
        // that order.
        ResponderUi responderUi = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Air rudder Editor", true), null)
        {
            RespondingModule = 
            {
                new NamedItem<IRespondingModule>(ResponderYaw, _locFile.Get("Section_YawResponse", "Yaw Response", true)),
                new NamedItem<IRespondingModule>(ResponderPitch, _locFile.Get("Section_PitchResponse", "Pitch Response", true))
            },
            ControlModule = 
            {
                new NamedItem<AdvStimuliiModule>(ControlYaw, _locFile.Get("Section_YawAdvOptions", "Yaw Adv. Controller Options", true)),
                new NamedItem<AdvStimuliiModule>(ControlPitch, _locFile.Get("Section_PitchAdvOptions", "Pitch Adv. Controller Options", true))
            }
        };
        // Screen 0 gets the rudder slider bound to ResponderYaw and screen 1 the elevator slider
        // bound to ResponderPitch, so the window must have at least two screens in that order.
        responderUi.AddExtraBuilder(delegate(SeltaVel.Ui.Consoles.ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_RudderSetting", "Rudder setting", true), new ToolTip(_locFile.Get("Section_RudderSetting_Tip", "Adjust the rudder setting  from -1 (turn left) to 1 (turn right).", true), 200f), SeltaVel.Ui.Consoles.InsertPosition.InsertAfter);
            SeltaVel.Ui.Consoles.Segments.ScreenSegmentTable rudderTable = window.AllScreens[0].CreateTableSegment(1, 1);
            rudderTable.SqueezeTable = false;
            // The slider is clamped between -1 and 1, reads GovernedValue, and shows the resting
            // value beside ControlValueNow, both rounded to three decimals.
            rudderTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), ResponderYaw, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RudderRestingCurrent", "Resting <<rudder>> {0}, current <<rudder>> {1}", Rounding.R3(I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate(AdvRespondingModuleVariableGoverner I, float f)
            {
                // Writes through the governed value's Us, the same member PowerScale uses on its
                // own values.
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RudderRestingCurrent_Change", "Set rudder from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RudderRestingCurrent_Tip", "Set the rudder (-1 = down force) (1 = up force)", true), 200f)), new string[]
            {
                "rudder"
            }));
            window.AllScreens[1].CreateHeader(_locFile.Get("Section_ElevatorSetting", "Elevator setting", true), new ToolTip(_locFile.Get("Section_ElevatorSetting_Tip", "Adjust the elevator setting  from -1 (down force) to 1 (up force).", true), 200f), SeltaVel.Ui.Consoles.InsertPosition.InsertAfter);
            SeltaVel.Ui.Consoles.Segments.ScreenSegmentTable elevatorTable = window.AllScreens[1].CreateTableSegment(1, 1);
            elevatorTable.SqueezeTable = false;
            // Mirrors the rudder slider, but acts on ResponderPitch's governed value.
            elevatorTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), ResponderPitch, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_ElevRestingCurrent", "Resting <<elevator>> {0}, current <<elevator>> {1}", Rounding.R3(I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate(AdvRespondingModuleVariableGoverner I, float f)
            {
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_ElevRestingCurrent_Change", "Set elevator from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_ElevRestingCurrent_Tip", "Set the elevator (-1 = down force) (1 = up force)", true), 200f)), new string[]
            {
                "elevator"
            }));
        });
        // Toggle opens the editor, or closes it if it is already showing.
        responderUi.ActivateGui(GuiActivateType.Toggle);
    }

    public static ILocFile _locFile = Loc.GetFile("ControlSurface_Tailplane");

    /// <summary>
    /// Force per unit of forward speed, set in ItemSet and shared by both force callbacks and the
    /// tech info.
    /// </summary>
    private float _forcePerSpeed;
}
