/*
 * Aileron block that rolls a vehicle by pushing its own end of the wing up or down in proportion
 * to forward speed. A side, or polarity, of +1 or -1 is worked out once from the block's offset to
 * the main hull's centre of mass and then cached. RunControl signs left and right roll inputs with
 * it, FinalOptionalInitialisationStage uses it to pick the sign of the default roll scale, and the
 * tooltip reports it. AssessResponse turns the clamped response value into a force each step, and
 * Secondary opens an editor for the resting setting.
 */
using SeltaVel.Blocks.BaseClasses;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Ui.Displayer;

public class Aileron : BlockWithControlAndGovernedVariable, IControlSurface, IPowerScale
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("ControlSurface_Aileron");

    /// <summary>
    /// Default force per unit of forward speed for one array position; ItemSet replaces it with the
    /// item's value or with a size-scaled default.
    /// </summary>
    private float _forcePerSpeed = 0.4f;

    /// <summary>
    /// Null until DeterminePolarity runs, then +1 or -1; nothing in this class clears it again.
    /// </summary>
    private float? _polarityFactor;

    public override void ItemSet()
    {
        base.ItemSet();
        // The fallback scales the default by the positions the item occupies, so a three-position
        // aileron with no ForcePerSpeed variable gets 0.4 * 3 = 1.2.
        this._forcePerSpeed = this.item.Code.Variables.GetFloat("ForcePerSpeed", this._forcePerSpeed * (float)this.item.SizeInfo.ArrayPositionsUsed);
    }

    public override void BlockStart()
    {
        base.BlockStart();
        base.CarryThisWithUs(0, LevelOfDetail.OnlyInScaled);
    }

    public override bool BlocksPropulsion(Block B)
    {
        // A block counts as blocked when its forward axis lies along this aileron's up axis, in
        // either direction.
        return Vector3i.Collinear(B.LocalForward, base.LocalUp);
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();
        this.DeterminePolarity();
        // Defaults are written only for a responder that was not loaded, so loaded roll settings
        // are kept; the roll scale takes the polarity's sign, +1 for right-side blocks and -1
        // otherwise.
        if (!base.Responder.Loaded)
        {
            base.Responder.RollResponseType.Us = ResponseType.MatchAngularVelocity;
            if (this._polarityFactor == 1f)
            {
                base.Responder.RollScale.Us = 1f;
                return;
            }
            base.Responder.RollScale.Us = -1f;
        }
    }

    protected override void AssessResponse(ISectorTimeStep dt, float f)
    {
        // Values outside [-1, 1] are cut back to full setting, and zero skips the force request
        // entirely.
        f = Clamping.Clamp(f, -1f, 1f);
        if (f != 0f)
        {
            float forwardVelocity = base.MainConstruct.PartPhysicsRestricted.iVelocities.ForwardVelocity;
            // The force points along the block's down axis for positive f at positive forward
            // speed and flips with either sign; for example f = 0.5, forward speed 100, altitude
            // modifier 1 and force per speed 0.4 give 20 units, applied at the block centre.
            base.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(-base.GameWorldUp * forwardVelocity * f * base.MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier * this._forcePerSpeed, base.CenterOfBlockInGameWorldSpace(), enumForceType.AntiGravity));
        }
    }

    /// <summary>
    /// Returns the cached polarity or derives it once: an x offset beyond 0.25 on either side
    /// decides right (+1) or left (-1); inside that band a block above the centre (y &gt; 0) is
    /// treated as left and any other as right, so x = 0.1, y = 2 gives -1 and y = 0 gives +1.
    /// </summary>
    private float DeterminePolarity()
    {
        if (this._polarityFactor.HasValue)
        {
            return this._polarityFactor.Value;
        }
        Vector3 positionRelativeToCentreOfMassOfMainHull = this.GetPositionRelativeToCentreOfMassOfMainHull();
        if (positionRelativeToCentreOfMassOfMainHull.x > 0.25f)
        {
            this._polarityFactor = 1f;
        }
        else if (positionRelativeToCentreOfMassOfMainHull.x < -0.25f)
        {
            this._polarityFactor = -1f;
        }
        else if (positionRelativeToCentreOfMassOfMainHull.y > 0f)
        {
            this._polarityFactor = -1f;
        }
        else
        {
            this._polarityFactor = 1f;
        }
        return this._polarityFactor.Value;
    }

    protected override void RunControl(StimulusDirection stimDirection)
    {
        // Polarity may not be cached yet when input arrives, and the Value reads below need it
        // set.
        if (!this._polarityFactor.HasValue) this.DeterminePolarity();

        // Right input requests minus the polarity and left plus it, so a left-side block answers
        // opposite to a right-side one; any other direction adds nothing.
        if (stimDirection == StimulusDirection.Right)
        {
            base.Responder.InstantRequest.AddRequest(-1f * this._polarityFactor.Value, PropulsionRequestType.Local);
            return;
        }
        if (stimDirection == StimulusDirection.Left)
        {
            base.Responder.InstantRequest.AddRequest(1f * this._polarityFactor.Value, PropulsionRequestType.Local);
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        // The side message below compares against 1, so an uncached null would otherwise fall
        // through to the left-side text.
        if (!this._polarityFactor.HasValue) this.DeterminePolarity();
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Default, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Aileron"), _locFile.Get("SpecialDescription", "Placed on the ends of wings ailerons can roll an aircraft. Place them the correct way up for conventional usage and pay attention when using them on spin blocks. The smooth texture should face upwards.")));
        if (this._polarityFactor == 1f)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_OnRightSide", "This aileron is on the <<right side>> of the vehicle.")), Position.Right);
        }
        else
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_OnLeftSide", "This aileron is on the <<left side>> of the vehicle and all inputs will be reversed.")), Position.Right);
        }
        // Warns when the block's up axis points even slightly against the construct's up, a dot
        // product below -0.02.
        if ((double)Vector3.Dot(base.GameWorldUp, this.MainConstruct.worldUp) < -0.02)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_MightBeUpsideDown", "<!Is the aileron upside down with respect to the plane? The smooth side should be facing upwards.!>")), Position.Right);
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_UpDownForce", "Up/down force per speed (m/s)"), this._forcePerSpeed).AddStatement(_locFile.Get("TechInfo_Polarity", "Polarity (left or right) based on position relative to vehicle center of mass")).AddStatement(_locFile.Get("TechInfo_AboveBelowCentreOfMass", "If directly above the center of mass it will default to left polarity. If below then it will be right polarity"));
    }

    public override void Secondary(Transform T)
    {
        ResponderUi responderUi = new ResponderUi(this, this.MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Aileron Editor"), null);
        responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_AileronResponse", "Aileron Response")));
        responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(base.Control, _locFile.Get("Section_AileronAdvOptions", "Aileron Adv. Controller Options")));
        // Adds a slider for the responder's resting value to the first screen; -1 and 1 fix its
        // range, the label shows resting and current control values to three places, and moving it
        // writes the new value into GovernedValue.
        responderUi.AddExtraBuilder(delegate (ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_AileronSetting", "Aileron setting"), new ToolTip(_locFile.Get("Section_AileronSetting_Tip", "Adjust the aileron setting from -1 (down force) to 1 (up force)."), 200f), InsertPosition.Top);
            ScreenSegmentTable screenSegmentTable = window.AllScreens[0].CreateTableSegment(1, 1);
            screenSegmentTable.SqueezeTable = false;
            screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue.Variable), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), base.Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent", "Resting <<aileron>> {0}, current <<aileron>> {1}", new object[]
            {
                    Rounding.R3(I.GovernedValue.Variable),
                    Rounding.R3(I.ControlValueNow)
            })), delegate (AdvRespondingModuleVariableGoverner I, float f)
            {
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set aileron from {0} to {1}", new object[]
            {
                    I.GovernedValue,
                    f
            }), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip", "Set the aileron (-1 = down force) (1 = up force)"), 200f)), new string[]
            {
                    "aileron"
            }));
        });
        responderUi.ActivateGui(GuiActivateType.Level2);
    }
}
