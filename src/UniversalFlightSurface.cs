/*
 * Pushes the construct along this block's up axis with a force that scales with the construct's
 * forward velocity, and it can be told how strong it is through a value in the item's code.
 * ItemSet reads or derives the force per speed, and InitialiseAfterFirstPlaced applies the
 * propulsion defaults to the responder. RunControl turns negative and positive stimuli into -1 and
 * +1 requests, and AssessResponse clamps the response f and requests the force from platform
 * physics. Secondary builds the editor window, and AppendToolTip adds the block's name.
 */
using SeltaVel.Blocks.BaseClasses;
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

public class UniversalFlightSurface : BlockWithControlAndGovernedVariable, IControlSurface, IPowerScale
{
    /// <summary>
    /// The word file for this block
    /// </summary>
    public static ILocFile _locFile;

    static UniversalFlightSurface()
    {
        _locFile = Loc.GetFile("ControlSurface_Universal");
    }

    /// <summary>
    /// A starting value that ItemSet replaces, either with the item's own figure or with a
    /// size-scaled default.
    /// </summary>
    private float _forcePerSpeed = 0.8f;

    public override void ItemSet()
    {
        base.ItemSet();
        // An item-defined ForcePerSpeed is used as it stands, with no size scaling. Without it,
        // the fallback is the current value times the positions used, so 4 positions give 0.8 × 4
        // = 3.2.
        _forcePerSpeed = item.Code.Variables.GetFloat("ForcePerSpeed", _forcePerSpeed * item.SizeInfo.ArrayPositionsUsed);
    }

    public override void BlockStart()
    {
        base.BlockStart();
        CarryThisWithUs(0);
    }

    public override bool BlocksPropulsion(Block B)
    {
        return Vector3i.Collinear(B.LocalForward, LocalUp);
    }

    /// <summary>
    /// Reports the negative up axis as this block's propulsion forward, which is the direction a
    /// positive response pushes.
    /// </summary>
    public override Vector3i LocalPropulsionForwards => -LocalUp;

    public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
    {
        base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
        // Sets the responder's defaults in this initialiser for a first placement, not in
        // BlockStart.
        PropulsionDefaults.SetDefaults(Responder);
    }

    protected override void AssessResponse(ISectorTimeStep dt, float f)
    {
        // Clamped first, so a response of 1.7 acts as 1 and cannot exceed full authority.
        f = Clamping.Clamp(f, -1f, 1f);

        if (f == 0f)
        {
            return;
        }

        // Signed forward velocity, so moving backwards reverses the force for the same f.
        var velocityAsPartSeesIt = MainConstruct.PartPhysicsRestricted.iVelocities.ForwardVelocity;
        // Positive f pushes along negative up. For example, f = -0.5, velocity 80, force per speed
        // 3.2 and modifier 1 give 128 units of force along +GameWorldUp.
        var fpool = ForcePools.Global.Acquire().Initialise((-GameWorldUp) * (velocityAsPartSeesIt * f * _forcePerSpeed * MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier), CenterOfBlockInGameWorldSpace(), enumForceType.Optional);
        MainConstruct.PlatformPhysicsRestricted.RequestForce(fpool);
    }

    protected override void RunControl(StimulusDirection stimDirection)
    {
        // Only the negative and positive directions add a request; any other stimulus direction
        // adds nothing.
        if (stimDirection == StimulusDirection.Negative)
        {
            Responder.InstantRequest.AddRequest(-1, PropulsionRequestType.Axial);

            return;
        }

        if (stimDirection == StimulusDirection.Positive)
        {
            Responder.InstantRequest.AddRequest(1, PropulsionRequestType.Axial);

        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Standard, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Universal flight surface"), _locFile.Get("SpecialDescription", "Provides force proportional to the airspeed.")));
    }

    public override BlockTechInfo GetTechInfo()
    {
        // Shows the value chosen in ItemSet, whether it came from the item or from the size-scaled
        // default.
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerSpeed", "Force per speed (m/s)"), _forcePerSpeed);
    }

    public override void Secondary(Transform T)
    {
        ResponderUi responderUi = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Aileron Editor"));
        responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_AileronResponse", "Aileron Response")));
        responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_AileronAdvOptions", "Aileron Adv. Controller Options")));
        // Adds a -1 to 1 slider on the first screen that edits the governed resting value, with a
        // label showing both the resting value and the live control value.
        responderUi.AddExtraBuilder(delegate (ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_AileronSetting", "Aileron setting"), new ToolTip(_locFile.Get("Section_AileronSetting_Tip", "Adjust the aileron setting  from -1 (down force) to 1 (up force).")));
            ScreenSegmentTable aileronTable = window.AllScreens[0].CreateTableSegment(1, 1);
            aileronTable.SqueezeTable = false;
            aileronTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => (float)I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent", "Resting <<aileron>> {0}, current <<aileron>> {1}", Rounding.R3((float)I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate (AdvRespondingModuleVariableGoverner I, float f)
            {
                // Saves the slider value as the resting setting.
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set aileron from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip", "Set the aileron (-1 = down force) (1 = up force)"))), new string[] { "aileron" }));
        });
        // Activated last, after the sections and the builder are added.
        responderUi.ActivateGui(GuiActivateType.Reset);
    }
}
