/*
 * Runs a custom jet engine block: it turns the jet node's output block, flood level and fuel into
 * a thrust force, fuel-use and heat figures, and it feeds those into particle effects, sound and
 * tooltips. StateChanged registers FixedStep and OnShift with the construct's scheduler and adds
 * the block to the jet node set. FixedStep refreshes the node's maximum thrust and keeps a warm-up
 * counter that drives the engine sound. AssessResponse sets ThrustEnabled and FuelUseFraction each
 * control step, and EmissionUpdate and the tooltip bars read them back. ToggleEffects creates the
 * effects lazily, and a queued PositionSetCallback moves them to the output block.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.CustomJet.Ui;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Particles;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using static R_Effects;
using SeltaVel.Effects.SpecialSounds;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Effects;
using SeltaVel.Localisation;

public class JetController : BlockWithPropulsionButNoEngineUse, IGoverningBlock<JetNode>
{
    /// <summary>
    /// Shared localisation file for all jet controller text, loaded once by the static constructor.
    /// </summary>
    public static ILocFile _locFile;
    /// <summary>
    /// Created on the first ToggleEffects call and carried with the construct through
    /// _effectCarrier.
    /// </summary>
    private AdvancedJetEffects _effectSystem;
    /// <summary>
    /// Created in BlockStart; AfterSendingOutFeelers relies on it to queue the effect
    /// repositioning.
    /// </summary>
    private JetController.PositionSetCallback _positionSetCallback;
    /// <summary>
    /// Share of the node's MaxFuelPerSec used in the latest step, thrust plus generator;
    /// AddInUseFlagAndHeat passes it to the heat module.
    /// </summary>
    protected float FuelUseFraction;
    /// <summary>
    /// Written by AssessResponse; when false, EmissionUpdate and the thrust bar show zero thrust.
    /// </summary>
    protected bool ThrustEnabled;
    /// <summary>
    /// These defaults are the small-version effect settings; ItemSet replaces them for the large
    /// version and then lets item variables override either set.
    /// </summary>
    protected float _effectSize = 0.75f;
    protected float _lightShift = -0.4f;
    protected float _flameShift = -1f;
    protected float _flameLengthMultiplier = 1f;
    protected float _flameLengthAdded = 0.25f;
    protected float _flameRatio = 0.25f;
    protected float _flameMaxRatio = 0.85f;
    protected float _smokeDensityFactor = 1f;
    protected float _smokeSizeFactor = 1f;
    protected float _smokeDuration = 5f;
    protected float _trailThickness;
    /// <summary>
    /// Raised once per burning step and lowered once per idle step, clamped to 0..100 in FixedStep;
    /// passed to the sound system as the noise level.
    /// </summary>
    private int warmUp;
    /// <summary>
    /// Set when the mesh was rotated without the effects, so the next EmissionUpdate repeats the
    /// update with effects.
    /// </summary>
    protected bool _mustUpdateYawPitch = false;
    /// <summary>
    /// Set by AddInUseFlagAndHeat and cleared in every FixedStep, so it records use since the
    /// previous fixed step.
    /// </summary>
    private bool inUse;

    static JetController()
    {
        _locFile = Loc.GetFile("CJE_Controller");
    }

    public bool IsSmallVersion { get; protected set; }

    /// <summary>
    /// Order matters: the size flag picks the default set, then each item variable may replace a
    /// field. For example, a large item with no "FlameShift" variable keeps -1.5.
    /// </summary>
    public override void ItemSet()
    {
        base.ItemSet();
        this.IsSmallVersion = this.item.Code.Variables.GetBool("IsSmallVersion", false);
        if (!this.IsSmallVersion)
        {
            this._effectSize = 2.25f;
            this._lightShift = -0.2f;
            this._flameShift = -1.5f;
            this._flameLengthMultiplier = 3f;
            this._flameLengthAdded = 0.5f;
            this._smokeDensityFactor = 1f;
            this._smokeSizeFactor = 1f;
            this._smokeDuration = 5f;
            this._trailThickness = 0.0f;
        }
        // Each GetFloat falls back to the field's current value, so a variable given on the item
        // wins over both default sets.
        this._effectSize = this.item.Code.Variables.GetFloat("EffectSize", this._effectSize);
        this._lightShift = this.item.Code.Variables.GetFloat("LightShift", this._lightShift);
        this._flameShift = this.item.Code.Variables.GetFloat("FlameShift", this._flameShift);
        this._flameLengthMultiplier = this.item.Code.Variables.GetFloat("FlameLengthMultiplier", this._flameLengthMultiplier);
        this._flameLengthAdded = this.item.Code.Variables.GetFloat("FlameLengthAdded", this._flameLengthAdded);
        this._flameRatio = this.item.Code.Variables.GetFloat("FlameRatio", this._flameRatio);
        this._flameMaxRatio = this.item.Code.Variables.GetFloat("FlameMaxRatio", this._flameMaxRatio);
        this._smokeDensityFactor = this.item.Code.Variables.GetFloat("SmokeDensityFactor", this._smokeDensityFactor);
        this._smokeSizeFactor = this.item.Code.Variables.GetFloat("SmokeSizeFactor", this._smokeSizeFactor);
        this._smokeDuration = this.item.Code.Variables.GetFloat("SmokeDuration", this._smokeDuration);
        this._trailThickness = this.item.Code.Variables.GetFloat("TrailThickness", this._trailThickness);
    }

    protected override SuperScreen GetSpecialTab(ConsoleWindow window)
    {
        return (SuperScreen) new StatsTab(window, this);
    }

    protected override void ToggleEffects(
        bool allowedNow,
        bool previousState,
        ChangeFunctionCallType changeType)
    {
        // Builds the effects only once. The config captures the effect fields at this moment, so
        // later changes to them do not reach an existing effect system.
        if (this._effectCarrier == null || this._effectSystem == null)
        {
            this._effectSystem = AdvancedCustomJetEffect.InstantiateACopy(this.GameWorldPosition, this.GameWorldRotation, Vector3.zero, Quaternion.identity);
            this._effectCarrier = this.CarryThisWithUs(this._effectSystem.gameObject);
            this._effectSystem.Init(this.MainConstruct.CameraDistance, (IEffectConfig) new JetEffectConfig(this._effectSize, this._lightShift, this._flameShift, this._flameLengthAdded, this._flameLengthMultiplier, this._flameRatio, this._flameMaxRatio, this._smokeDensityFactor, this._smokeSizeFactor, this._smokeDuration));
        }
        this._effectCarrier.SetActive(allowedNow);
    }

    public JetData Data { get; set; } = new JetData(137);

    protected override bool CanRunInReverse => false;

    /// <summary>
    /// Receives the force worked out for the node, queues the effect carrier to move to the output
    /// component, and stores the force as the nominal maximum.
    /// </summary>
    public void AfterSendingOutFeelers(float force)
    {
        if (this.Node.OutputComponent != null)
            this._positionSetCallback.Enqueue((Block)this.Node.OutputComponent);
        this.Propulsion.NominalMaxForce = force;
    }

    public JetNode Node { get; set; }

    public INode NodeInterface => (INode) this.Node;

    public override PropulsionBlockType Type => PropulsionBlockType.Jet;

    public override float SpaceRequiredBehindPropulsion => 10f;

    public override float MaxThrust => 30f;

    public override string Name => "Jet Controller";

    public override float TopSpeed => 175f;

    /// <summary>
    /// Decision chain: a missing, dead or deleted output returns early and keeps the previous
    /// step's state. Full flooding switches off. No demand and no generator draw switches off.
    /// Demand that yields no force still counts generator fuel. Otherwise fuel is taken and a force
    /// is requested.
    /// </summary>
    public override void AssessResponse(ISectorTimeStep sectorTimeStep, float controlValueNow)
    {
        if ((this.Node.OutputComponent == null ? 1 : (!this.Node.OutputComponent.IsAlive ? 1 : 0) | (this.Node.OutputComponent.IsDeleted ? 1 : 0)) != 0)
            return;
        // Flood fraction from the output's altitude above the waves. Small version: -0.5 gives 0,
        // 0 gives 0.5, 0.5 and above give 1. Large version: (alt + 1.5) / 3, so -1.5 gives 0, 0
        // gives 0.5 and 1.5 gives 1.
        if (this.IsSmallVersion)
            this.Node.FractionAboveWater = (this.Node.OutputComponent.AltitudeAboveWaves + 0.5f).Clamp01();
        else
            this.Node.FractionAboveWater = ((this.Node.OutputComponent.AltitudeAboveWaves + 1.5f) / 3f).Clamp01();
        if ((double) this.Node.FractionAboveWater <= 0.0)
        {
            this.FuelUseFraction = 0.0f;
            this.ThrustEnabled = false;
        }
        else
        {
            float generatorFuelPerSec = this.Node.Generator == null ? 0.0f : this.Node.Generator.FuelPerSec;
            // A control value at or below zero never reverses the jet. CanRunInReverse is false,
            // and a non-positive demand leaves thrust off.
            if ((double) controlValueNow <= 0.0 && (double) generatorFuelPerSec == 0.0)
            {
                this.FuelUseFraction = 0.0f;
                this.ThrustEnabled = false;
            }
            else
            {
                // The full-power force is scaled by the control value and by the factor for
                // vehicle speed; a zero from either one leads to the no-thrust branch.
                float thrustForce = this.Propulsion.GetForceToApplyAssumingFullPower() * controlValueNow * this.ThrustFactorDueToVehicleSpeed();
                if ((double) thrustForce <= 0.0)
                {
                    this.ThrustEnabled = false;
                    if ((double) generatorFuelPerSec > 0.0)
                    {
                        // With only the generator drawing, for example 2 per second against
                        // MaxFuelPerSec 10, the fraction is 0.2.
                        this.FuelUseFraction = generatorFuelPerSec / this.Node.MaxFuelPerSec;
                        this.AddInUseFlagAndHeat();
                    }
                    else
                        this.FuelUseFraction = 0.0f;
                }
                else
                {
                    // Fuel for this step is scaled by delta time and the time scale. If storage
                    // cannot supply the full amount, the jet produces no thrust and reports zero
                    // fuel use, even when a generator is drawing.
                    float fuelNeeded = sectorTimeStep.DeltaTime * this.Node.MaxMaterialForThrust * this.Propulsion.ControlValueNow * GameTimer.Instance.TimeScaleCache;
                    StoresAvailability availability = this.MainConstruct.StorageRestricted.Fuel.TakeIfPossible(fuelNeeded);
                    if (availability != StoresAvailability.Yes)
                    {
                        this.ThrustEnabled = false;
                        this.FuelUseFraction = 0.0f;
                    }
                    else
                    {
                        this.ThrustEnabled = true;
                        // The thrust direction includes the yaw/pitch rotation only when the block
                        // supports it and either angle is non-zero; otherwise the output
                        // component's forward is used. SetLastMeshYawPitch uses the same rule for
                        // the effects.
                        Vector3 thrustDirection = this.SupportsYawPitchAngle && ((double) this.EffectToggle.YawAngle.Us != 0.0 || (double) this.EffectToggle.PitchAngle.Us != 0.0) ? (Quaternion) this.Node.OutputComponent.GameWorldRotation * this.YawAngleRotation * this.PitchAngleRotation * Vector3.forward : this.Node.OutputComponent.GameWorldForwards;
                        // The force is further scaled by the platform's altitude modifier and the
                        // flood fraction, and it is applied at the output component, not at the
                        // controller.
                        this.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(thrustDirection * thrustForce * this.MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier * this.Node.FractionAboveWater, this.Node.OutputComponent.GameWorldPosition, enumForceType.CjeJetBlock));
                        float thrustFuelPerSec = this.Node.MaxFuelForThrust * this.Propulsion.ControlValueNow;
                        // Example: MaxFuelForThrust 8 at control 0.5 gives 4; adding a generator's
                        // 2 against MaxFuelPerSec 10 gives 0.6.
                        this.FuelUseFraction = (thrustFuelPerSec + generatorFuelPerSec) / this.Node.MaxFuelPerSec;
                        this.AddInUseFlagAndHeat();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the temperature rise rate from the node's maximum thrust before adding usage, so the
    /// heat follows the node's current size.
    /// </summary>
    protected void AddInUseFlagAndHeat()
    {
        this.inUse = true;
        ++this.warmUp;
        this.Hot.TemperatureIncreaseUnderFullUsagePerSecond = PropulsionConstants.MaxJetHotObjectHeatPerSec(this.Node.MaxThrust);
        this.Hot.AddUsage(this.FuelUseFraction);
    }

    /// <summary>
    /// Uses only the control value, so unlike AssessResponse it ignores flooding, fuel shortage and
    /// ThrustEnabled.
    /// </summary>
    public float GetFuelUsagePerStepForThrustAtTheMoment()
    {
        return this.Propulsion.ControlValueNow * this.Node.MaxFuelForThrust / 40f;
    }

    /// <summary>
    /// An exact 0 reports the jet as disabled. Any partial value reports the reduced output, for
    /// example 0.25 shows as 25%.
    /// </summary>
    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);
        if ((double) this.Node.FractionAboveWater == 0.0)
            updater.FlagWarning((IFlagState) this, JetController._locFile.Get("Tip_WaterWarning", "Flooded and disabled", true));
        else if ((double) this.Node.FractionAboveWater < 1.0)
            updater.FlagWarning((IFlagState) this, JetController._locFile.Format("Tip_PartialWaterWarning", "Flooded, output reduced to {0}%", (100f * this.Node.FractionAboveWater).R1()));
    }

    /// <summary>
    /// Checks the clear space behind the output component rather than behind the controller, and
    /// refreshes the intake's clearance when an intake exists; the tooltip later reads that
    /// ClearanceFactor.
    /// </summary>
    protected override void CheckPlacementAndDirectForceFractions(ITimeStep dt)
    {
        if (this.Node == null)
            return;
        this.Propulsion.PlacementForceFraction = PropulsionModuleHelpers.CheckPlacement((Block)this.Node.OutputComponent, this.SpaceRequiredBehindPropulsion, this.Propulsion.Type);
        if (!(this.Node.Intake != (BlockWithPropulsionButNoEngineUse)null))
            return;
        this.Node.Intake.CheckClearance();
    }

    /// <summary>
    /// A deferred yaw/pitch update is applied first, even when the effects are inactive and the
    /// method returns early.
    /// </summary>
    public override void EmissionUpdate(ITimeStep dt)
    {
        if (this._mustUpdateYawPitch)
        {
            this.SetLastMeshYawPitch(true);
            this._mustUpdateYawPitch = false;
        }
        if (!(null != this._effectSystem && this._effectCarrier?.IsObjectActive() == true))
            return;
        float nominalMaxForce = this.Propulsion.NominalMaxForce;
        float thrust = this.ThrustEnabled ? nominalMaxForce * this.Propulsion.ControlValueNow * this.Node.FractionAboveWater : 0.0f;
        // Guards against a zero nominal force. For example, control 0.8 with a flood fraction of
        // 0.5 gives a fraction of 0.4.
        float thrustFraction = (double) nominalMaxForce == 0.0 ? 0.0f : thrust / nominalMaxForce;
        float forwardSpeed = ((IAllConstructBlock) this.MainConstruct).PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(this.GameWorldForwards);
        // Forward speed above 8 along the controller's forward direction is passed to the effects
        // as "moving fast".
        bool movingFast = (double) forwardSpeed > 8.0;
        if (SeltaVel.Profiling.P.Active)
            SeltaVel.Profiling.AbstractModule<SeltaVel.Effects.EffectsProfile>.Instance.ParticleEffectSystemUpdate.Start();
        // The stored alpha works only as an on/off switch: smoke is emitted when it is above 0.2,
        // and the colour passed on uses the particle alpha constant instead.
        Color color = this.Data.SmokeColor.Us;
        color.a = ParticleEffectManager.ParticleAlphaConstant;
        this._effectSystem.EmissionUpdate(dt.DeltaTime, movingFast, thrustFraction, (double) this.Data.SmokeColor.Us.a > 0.200000002980232, color);
        if (SeltaVel.Profiling.P.Active)
            SeltaVel.Profiling.AbstractModule<SeltaVel.Effects.EffectsProfile>.Instance.ParticleEffectSystemUpdate.Finish();
    }

    protected override void OnYawPitchChange()
    {
        base.OnYawPitchChange();
        this.SetLastMeshYawPitch(true);
    }

    /// <summary>
    /// Rotates the output component's mesh by yaw then pitch. A call without effects marks
    /// _mustUpdateYawPitch so EmissionUpdate follows up; a call with effects clears the mark.
    /// Nothing happens while the output is missing, dead or deleted.
    /// </summary>
    public void SetLastMeshYawPitch(bool alsoSetEffects = false)
    {
        if (this.Node == null || this.Node.OutputComponent == null || !this.Node.OutputComponent.IsAlive || this.Node.OutputComponent.IsDeleted)
            return;
        this._mustUpdateYawPitch = !alsoSetEffects;
        this.Node.OutputComponent.ChunkStuff.SetMeshAdditionalLocalRotation((Quaternion) (this.YawAngleRotation * this.PitchAngleRotation));
        // The effects are reoriented only when asked for and after the carrier has been created by
        // ToggleEffects.
        if (!alsoSetEffects || this._effectCarrier == null)
            return;
        Vector3 forward = this.SupportsYawPitchAngle && ((double) this.EffectToggle.YawAngle.Us != 0.0 || (double) this.EffectToggle.PitchAngle.Us != 0.0) ? (Quaternion) this.Node.OutputComponent.GameWorldRotation * this.YawAngleRotation * this.PitchAngleRotation * Vector3.forward : this.Node.OutputComponent.GameWorldForwards;
        this._effectCarrier.SetForward(forward);
    }

    /// <summary>
    /// Sets up the heat module weighted toward the block's rear. It also creates the position
    /// callback, so this must run before AfterSendingOutFeelers and StateChanged use either of
    /// them.
    /// </summary>
    public override void BlockStart()
    {
        base.BlockStart();
        this.Hot = new BlockModule_Hot((Block)this)
        {
            TemperatureIncreaseUnderFullUsagePerSecond = 1f,
            CoolingFractionPerSecond = 0.1f
        };
        this.Hot.SetWeightings(-this.LocalForward);
        this.Hot.TotalTemperatureWeighting = 0.15f;
        this.Propulsion.NeedsPower = false;
        this._positionSetCallback = new JetController.PositionSetCallback(this);
        this.Propulsion.ConfigurePowerScale(1f, -1f, 1f);
    }

    /// <summary>
    /// The node's maximum thrust is recomputed only every 40th frame, but the nominal force is
    /// copied every step, which replaces the value set by AfterSendingOutFeelers.
    /// </summary>
    public void FixedStep(ITimeStep dt)
    {
        if ((long) GameTimer.Instance.FrameCounter % 40L == 0L)
            this.Node.UpdateMaxThrust();
        this.Propulsion.NominalMaxForce = this.Node.MaxThrustForThrust;
        // Warm-up: without use since the last step it drops by one; after clamping, 100 burning
        // steps saturate it, and stopping brings it back to 0 after 100 idle steps.
        if (!this.inUse)
            --this.warmUp;
        this.inUse = false;
        this.warmUp = Mathf.Clamp(this.warmUp, 0, 100);
        if (this.warmUp <= 0)
            return;
        // Sound plays only while warm-up is positive, and the source velocity is updated only when
        // NoiseHere returns true.
        if (CJESound.me != null)
        {
            if (!CJESound.me.NoiseHere(this.GameWorldPosition, (float) this.warmUp, dt.DeltaTime * 40f))
                return;
            CJESound.me.VelocityOfSource = this.Rigidbody.velocity;
        }
        else
            AdvLogger.LogError("CJESound.me == null");
    }

    /// <summary>
    /// Each registration on joining the construct has a matching removal on loss, including the
    /// heat module created in BlockStart.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<JetNodeSet>().AddSender(this);
            this.MainConstruct.SchedulerRestricted.RegisterForOnShiftEvent(new System.Action(this.OnShift));
            this.GetConstructable().SchedulerRestricted.RegisterForFixedUpdate(new Action<ITimeStep>(this.FixedStep));
            this.MainConstruct.iBlockTypeStorage.JetControllers.Add(this);
            this.MainConstruct.HotObjectsRestricted.AddHotObject(this.Hot);
        }
        else
        {
            if (!change.IsLostToConstructOrConstructLost)
                return;
            this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<JetNodeSet>().RemoveSender(this);
            this.MainConstruct.SchedulerRestricted.UnregisterForOnShiftEvent(new System.Action(this.OnShift));
            this.GetConstructable().SchedulerRestricted.UnregisterForFixedUpdate(new Action<ITimeStep>(this.FixedStep));
            this.MainConstruct.iBlockTypeStorage.JetControllers.Remove(this);
            this.MainConstruct.HotObjectsRestricted.RemoveHotObject(this.Hot);
        }
    }

    /// <summary>
    /// The toggle sets alpha to 1 or 0 and keeps the RGB values, so turning smoke back on restores
    /// the previous colour. The colour segment is shown only while alpha is above 0.2, the same
    /// threshold EmissionUpdate uses.
    /// </summary>
    public override void ExtraBuild(ConsoleUiScreen screen)
    {
        base.ExtraBuild(screen);
        ScreenSegmentStandard toggleSegment = screen.CreateStandardSegment(InsertPosition.NextSegment);
        toggleSegment.AddInterpretter(new SubjectiveToggle<JetData>(this.Data, M.m<JetData>(new Func<JetData, string>(I => JetController._locFile.Get("CustomSmokeColor", "Thruster custom smoke color", true))), M.m<JetData>(new Func<JetData, IToolTip>(I =>
        {
            ProTip proTip = new ProTip();
            proTip.Add(JetController._locFile.Get("CustomSmokeColor_Tip", "Enable/disable thruster custom smoke color (set to (0 ; 0 ; 0) to disable the smoke emission)", true));
            return (IToolTip) proTip;
        })), new Action<JetData, bool>((I, b) => I.SmokeColor.Us = new Color(I.SmokeColor.Us.r, I.SmokeColor.Us.g, I.SmokeColor.Us.b, b ? 1f : 0.0f)), (Func<JetData, bool, string>) null, new Func<JetData, bool>(I => (double) I.SmokeColor.Us.a >= 0.200000002980232)));
        ScreenSegmentStandard colorSegment = screen.CreateStandardSegment(InsertPosition.NextSegment);
        colorSegment.SetConditionalDisplay(new Func<bool>(() => (double) this.Data.SmokeColor.Us.a > 0.200000002980232));
        ColorBuilder colorBuilder = new ColorBuilder((IScreenSegment) colorSegment);
        colorBuilder.RgbAdjust(this.Data.SmokeColor, false);
        colorSegment.AddInterpretter(new SubjectiveColorDisplay<JetData>(this.Data, M.m<JetData>(JetController._locFile.Get("Popup_ColorPreview", "Color preview", true)), M.m<JetData>(new ToolTip(JetController._locFile.Get("Popup_SmokeColorPreview_Tip", "The color of the thruster smoke", true), 200f)), M.m<JetData>(new Func<JetData, Color>(I => (Color) I.SmokeColor)))
        {
            PrescribedHeight = (ISizing) new PixelSizing(150f, Dimension.H)
        });
    }

    /// <summary>
    /// The combuster count is always added; the compressor line only when compression is positive.
    /// </summary>
    public void AppendCompressionStats(ProTip tip, int width)
    {
        tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_TotalCombusters", "Total combusters: <<{0}>>", this.Node.Combustion.R1())));
        if ((double) this.Node.Compression <= 0.0)
            return;
        tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_TotalCompressors", "Total compressors: <<{0}>>", this.Node.Compression.R1())));
    }

    /// <summary>
    /// The thrust-per-material ratio and efficiency lines need positive divisors. Each bonus line
    /// appears only when its bonus is positive. The intake line shows the no-intake penalty or a
    /// clearance below 1.
    /// </summary>
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        int width = 400;
        tip.SetSpecial_Name(JetController._locFile.Get("SpecialName", "Jet controller", true), JetController._locFile.Get("SpecialDescription", "Primary component of the custom jet engine.", true));
        this.AppendThrustAndFuelBar(tip, width);
        if ((double) this.Node.MaxMaterialForThrust > 0.0)
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_Thrust/Fuel", "Thrust/material: <<{0}>>", (this.Node.MaxThrustForThrust / this.Node.MaxMaterialForThrust).R0())));
        if ((double) this.Node.MaxFuelPerSec > 0.0)
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_Efficiency", "Efficiency: <<{0}%>>", (100f * this.Node.Efficiency).R0())));
        if ((double) this.Node.Compression > 0.0)
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_CompressionEfficiencyBonus", "Compression efficiency bonus: <<x{0}>>", (1f + CustomJetConstants.GetCompressionEfficiency(this.Node.Compression, this.Node.Combustion)).R2())));
        float auxIntakeBonusEfficiency = this.Node.GetAuxIntakeBonusEfficiency();
        if ((double) auxIntakeBonusEfficiency > 0.0)
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_IntakeAddonEfficiencyBonus", "Intake addon efficiency bonus: <<x{0}>>", (1f + auxIntakeBonusEfficiency).R3())));
        float exhaustBonusEfficiency = this.Node.GetExhaustBonusEfficiency();
        if ((double) exhaustBonusEfficiency > 0.0)
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_ExhaustEfficiencyBonus", "Exhaust efficiency bonus: <<x{0}>>", (1f + exhaustBonusEfficiency).R2())));
        if (this.Node.Intake == (BlockWithPropulsionButNoEngineUse)null)
        {
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_NoIntakeEfficiencyPenalty", "No intake efficiency penalty: <<x{0}>>", CustomJetConstants.NoIntakeEfficiency.R1())));
        }
        else if ((double) this.Node.Intake.ClearanceFactor < 1.0)
        {
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_BlockedIntakeEfficiency", "Blocked intake efficiency: <<x{0}>>", this.Node.Intake.ClearanceFactor.R2())));
        }
        tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_Combusters", "Combusters: <<{0}>>", this.Node.Combustion.R1())));
        if ((double) this.Node.Compression > 0.0)
            tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_Compressors", "Compressors: <<{0}>>", this.Node.Compression.R1())));
        tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetController._locFile.Format("Tip_Temperature", "Temperature: <<{0}{1}C>>", this.Hot.Temperature.R0(), "°")));
    }

    /// <summary>
    /// Shows nothing when the node has no fuel capacity. The thrust bar uses the same formula as
    /// EmissionUpdate, and all bars are clamped to 0..1.
    /// </summary>
    public void AppendThrustAndFuelBar(ProTip tip, int width)
    {
        if ((double) this.Node.MaxFuelPerSec == 0.0)
            return;
        float nominalMaxForce = this.Propulsion.NominalMaxForce;
        float thrust = this.ThrustEnabled ? nominalMaxForce * this.Propulsion.ControlValueNow * this.Node.FractionAboveWater : 0.0f;
        float thrustFraction = (double) nominalMaxForce == 0.0 ? 0.0f : thrust / nominalMaxForce;
        tip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(width, JetController._locFile.Format("Tip_Thrust", "Thrust: {0}/{1}", thrust.R0(), nominalMaxForce.R0()), Mathf.Clamp01(thrustFraction), true));
        // Thrust material counts only while thrust is enabled, while a generator's material is
        // always added. A running generator alone therefore still fills the materials bar.
        float materialPerSec = this.ThrustEnabled ? this.Node.MaxMaterialForThrust * this.Propulsion.ControlValueNow : 0.0f;
        JetGenerator generator = this.Node.Generator;
        if (generator != (BlockWithPropulsionButNoEngineUse)null)
        {
            float maxOutputPerSec = generator.MaxOutputPerSec;
            float output = generator.Output;
            float generatorOutputFraction = (double) maxOutputPerSec == 0.0 ? 0.0f : output / maxOutputPerSec;
            string outputString = generator.GetOutputString();
            materialPerSec += generator.MaterialPerSec;
            tip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(width, JetController._locFile.Format("Tip_Power", "{0}: {1}/{2}", outputString, output.R0(), maxOutputPerSec.R0()), Mathf.Clamp01(generatorOutputFraction), true));
        }
        tip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(width, JetController._locFile.Format("Tip_FuelUse", "Materials/second: {0}/{1}", materialPerSec.R2(), this.Node.MaxMaterialPerSec.R2()), Mathf.Clamp01(materialPerSec / this.Node.MaxMaterialPerSec), true));
    }

    /// <summary>
    /// Registered in StateChanged; it does nothing until the effect system exists.
    /// </summary>
    private void OnShift()
    {
        this._effectSystem?.OnShift();
    }

    /// <summary>
    /// A queued callback that holds the controller and receives the output block, so the effects
    /// can be positioned after the node has found its output.
    /// </summary>
    public class PositionSetCallback : CallbackWithObject<JetController, Block>
    {
        public PositionSetCallback(JetController obj)
          : base(obj)
        {
        }

        protected override void ApplyTo(JetController obj, Block outputBlock)
        {
            if ((Block)null == outputBlock)
                return;
            // The controller-to-output offset, rotated into the controller's local frame. For
            // example, an unrotated controller whose output sits 3 units back along -z gives (0,
            // 0, -3), and the effects take the output's rotation.
            Vector3 localPosition = (Vector3) Transforms.GlobalDirectionToLocalDirection((Vector3) (outputBlock.LocalPosition - obj.LocalPosition), obj.LocalRotation);
            obj._effectCarrier.SetLocalPosition(localPosition);
            obj._effectCarrier.SetLocalRotation(outputBlock.LocalRotation);
        }
    }
}
