/*
 * Hydrofoil block that produces force along its up axis from a fin angle, forward speed and how
 * far it sits under water. The responder's governed value is the angle in degrees, bounded to ±45
 * with a slew rate of DegreesPerSecondAngleRate. RunControl nudges that value, AssessResponse
 * converts the current value into a force each step, and SetModelAngle, registered as the carried
 * model's callback, turns the model to match. StateChanged keeps the block in the construct's
 * hydrofoil store while it belongs to the construct.
 */
using SeltaVel.Blocks;
using SeltaVel.Blocks.BaseClasses;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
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
using SeltaVel.Ui.Displayer;

public class Hydrofoil : BlockWithControlAndGovernedVariable, IControlSurface, IPowerScale
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("ControlSurface_Hydrofoil");

    /// <summary>
    /// Both angle caches start at -1000, outside the ±45 range, so the first AssessResponse and the
    /// first model callback each see a change and compute afresh.
    /// </summary>
    private float _angle = -1000f;

    private float _modelAngle = -1000f;

    /// <summary>
    /// Cached sine of twice the angle, valid only for the value held in _angle.
    /// </summary>
    private float _forceMultiplier;

    /// <summary>
    /// Static and public, so a change applies to every hydrofoil at once.
    /// </summary>
    public static float ForceConstant = 10f;

    public static float DegreesPerSecondAngleRate = 40f;

    public override void BlockStart()
    {
        base.BlockStart();
        ICarriedObjectReference carriedObjectReference = base.CarryThisWithUs(0, LevelOfDetail.Advanced);
        carriedObjectReference.Callback = new CarriedObjectReference.DCarriedObjectUpdateCallback(this.SetModelAngle);
        // Limits and slew rate are applied at each start: the governed angle is bounded to ±45 and
        // may change by at most 40 degrees per second at the default rate.
        base.Responder.GovernedValue.Min = -45f;
        base.Responder.GovernedValue.Max = 45f;
        this.Responder._maxChangePerSecond = DegreesPerSecondAngleRate;
    }

    public override bool BlocksPropulsion(Block B)
    {
        return Vector3i.Collinear(B.LocalForward, base.LocalUp);
    }

    /// <summary>
    /// Propulsion checks treat the up axis as this block's forward, matching BlocksPropulsion and
    /// the axis the force acts along.
    /// </summary>
    public override Vector3i LocalPropulsionForwards => LocalUp;

    public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
    {
        base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
        PropulsionDefaults.SetDefaults(base.Responder);
    }

    protected override void AssessResponse(ISectorTimeStep dt, float f)
    {
        if (f != this._angle)
        {
            // Converts degrees to radians and takes sin(2 * angle): 45 gives 1, 15 gives 0.5, 0
            // gives 0 and -45 gives -1, so force peaks at the limits and changes sign with the
            // angle.
            this._forceMultiplier = Mathf.Sin(0.0174532924f * (2f * f));
            this._angle = f;
        }

        float waterLevel = GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition);
        // Depth factor reaches 1 once the block is half a unit below the water level, is 0.5 with
        // it at the surface, and drops to zero or below at half a unit above, where no force is
        // requested.
        float depthFactor = Mathf.Min(1f, waterLevel + 0.5f - AltitudeAboveMeanSeaLevel);
        if (depthFactor > 0f)
        {
            float forwardSpeed = MainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(GameWorldForwards);
            // Speed along the block's forward axis is clamped to ±80; for example 100 forward at
            // 15° fully submerged gives 10 * 80 * 0.5 * 1 = 400 along the block's up axis,
            // reversed when moving backwards.
            MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(GameWorldUp * ForceConstant * Clamping.Clamp(forwardSpeed, -80f, 80f) * this._forceMultiplier * depthFactor, GameWorldPosition, enumForceType.Rudder));
        }
    }

    /// <summary>
    /// Runs through the carried object; the rotation is rewritten only when the control value has
    /// changed, turning the model about its x axis by the negative angle.
    /// </summary>
    private void SetModelAngle(ICarriedObjectReference obj, ITimeStep dt)
    {
        float controlValueNow = this.Responder.ControlValueNow;
        if (controlValueNow != this._modelAngle)
        {
            this._modelAngle = controlValueNow;
            Quaternion rotation = Quaternion.Euler(-controlValueNow, 0f, 0f);
            obj.SetLocalRotation(rotation);
        }
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Only joining or leaving the construct touches the store; other state changes leave it as
        // is.
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.iBlockTypeStorage.HydrofoilStore.Add(this);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.iBlockTypeStorage.HydrofoilStore.Remove(this);
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Default, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Hydrofoil"), _locFile.Get("SpecialDescription", "Provides a force relative to angle and speed through the water")));
        tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Format("Tip_Angle", "Angle {0} °", Rounding.R0(this.Responder.ControlValueNow))), Position.Right);
    }

    protected override void RunControl(StimulusDirection stimulusDirection)
    {
        // Right lowers and left raises the governed angle by an amount tied to the fixed time
        // step; any other direction does nothing.
        if (stimulusDirection == StimulusDirection.Right)
        {
            base.Responder.DecreaseGovernedValue(GameTimer.Instance.FixedDeltaTimeCache, 1f);
            return;
        }
        if (stimulusDirection == StimulusDirection.Left)
        {
            base.Responder.IncreaseGovernedValue(GameTimer.Instance.FixedDeltaTimeCache, 1f);
        }
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ForcePerVelocity", "Max force per velocity"), Hydrofoil.ForceConstant).AddStatement(_locFile.Get("TechInfo_CanChangeFinAngle", "Has a changeable fin angle which can be controlled by controllers or Automatic control Blocks")).AddStatement(_locFile.Get("TechInfo_OnlyWorksUnderwater", "Only works when it is underwater")).AddStatement(string.Format(_locFile.Get("TechInfo_CanRotateFrom", "Can rotate from +45° to -45° at a rate of {0}° per second"), DegreesPerSecondAngleRate));
    }

    public override void Secondary(Transform T)
    {
        ResponderUi responderUi = new ResponderUi(this, this.MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Hydrofoil Editor"), null);
        responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_HydrofoilAngleResponse", "Hydrofoil Angle Response")));
        responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(base.Control, _locFile.Get("Section_HydrofoilAdvOptions", "Hydrofoil Adv. Controller Options")));
        responderUi.AddExtraBuilder(delegate (ConsoleWindow window)
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Section_HydrofoilAngle", "Hydrofoil angle"), new ToolTip(_locFile.Get("Section_HydrofoilAngle_Tip", "Adjust the hydrofoil angle from -45° (down force) to +45° (up force)."), 200f), InsertPosition.Top);
            ScreenSegmentTable screenSegmentTable = window.AllScreens[0].CreateTableSegment(1, 1);
            screenSegmentTable.SqueezeTable = false;
            // Slider bounds come from the governor's own _min and _max rather than fixed literals;
            // the label shows resting and current angles to three places, and a change writes
            // straight to GovernedValue.
            screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner i) => i._min), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner i) => i._max), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue.Variable), M.m<AdvRespondingModuleVariableGoverner>(0.1f), M.m<AdvRespondingModuleVariableGoverner>(0f), base.Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent", "Resting <<angle>> {0}°, current <<angle>> {1}°", new object[]
            {
                    Rounding.R3(I.GovernedValue.Variable),
                    Rounding.R3(I.ControlValueNow)
            })), delegate (AdvRespondingModuleVariableGoverner I, float f)
            {
                I.GovernedValue.Us = f;
            }, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set angle from {0}° to {1}°", new object[]
            {
                    I.GovernedValue,
                    f
            }), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip", "Set the rudder (-45 = down force) (45 = up force)"), 200f)), new string[]
            {
                    "angle"
            }));
        });
        responderUi.ActivateGui(GuiActivateType.Level2);
    }
}
