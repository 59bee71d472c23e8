/*
 * Implements a reversible water propeller block. Each physics step it turns the control value into
 * force, adds a sonar signature and applies the force at the block's world position. BlockStart
 * attaches a carried blade object whose Animate callback spins it from throttle and power.
 * Particle effects are built lazily on the first ToggleEffects call from the values ItemSet reads;
 * EmissionUpdate then feeds them the local water level and a signed intensity.
 */
using System;
using UnityEngine;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Particles;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets.Lerping;
using SeltaVel.Effects;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Profiling;
using SeltaVel.Ui.Tips;



public class Propeller : BlockWithPropulsion
{
    public static ILocFile _locFile;

    private AdvancedPropellerEffects _effectSystem;

    /// <summary>
    /// Set in BlockStart; OnYawPitchChange checks it for null because it may run before the blades
    /// exist.
    /// </summary>
    private ICarriedObjectReference _blades;

    static Propeller()
    {
        _locFile = Loc.GetFile("Water_Propeller");
    }

    protected override PowerRequestType PowerRequestType => PowerRequestType.Propulsion;

    public override PropulsionBlockType Type => PropulsionBlockType.Propeller;

    public override string Name => "Propeller";

    public override float MaxThrust => PropulsionConstants.BasePropellerForce;

    protected override float ThrustPerPower => PropulsionConstants.PropellerThrustPerPower;

    public override float SpaceRequiredBehindPropulsion => PropulsionConstants.PropellerClearance;

    public override float TopSpeed => PropulsionConstants.PropellerTopSpeed;

    /// <summary>
    /// Reverse is allowed, so AssessResponse can produce negative thrust and the effects get
    /// negative intensity.
    /// </summary>
    protected override bool CanRunInReverse => true;

    /// <summary>
    /// Replaces the inherited controller; its Current value sets the thrust ramp, the effect
    /// intensity and the blade spin.
    /// </summary>
    protected override ILerpController LerpController { get; } = new LinearLerpController(0.5f);

    /// <summary>
    /// Called when the item data is changed.
    /// </summary>
    public override void ItemSet()
    {
        // As in Jet, each current value is its own fallback, so only variables the item defines
        // change anything.
        base.ItemSet();
        _effectSize = item.Code.Variables.GetFloat("EffectSize", _effectSize);

        _effectWidthFactor = item.Code.Variables.GetFloat("EffectWidthFactor", _effectWidthFactor);

        _effectShift = item.Code.Variables.GetFloat("EffectShift", _effectShift);

        _bubblesSizeFactor = item.Code.Variables.GetFloat("BubblesSizeFactor", _bubblesSizeFactor);

        _bubblesDuration = item.Code.Variables.GetFloat("BubblesDuration", _bubblesDuration);

        _bubblesDensityFactor = item.Code.Variables.GetFloat("BubblesDensityFactor", _bubblesDensityFactor);

        _nbFramesWakeAnimation = item.Code.Variables.GetInt("NbFramesWakeAnimation", _nbFramesWakeAnimation);

        _fractionWake = item.Code.Variables.GetFloat("FractionWake", _fractionWake);
    }


    protected override void ToggleEffects(bool allowedNow, bool previousState, ChangeFunctionCallType changeType)
    {
        // Only the effect system is checked, so _effectCarrier is assumed to be set whenever
        // _effectSystem is.
        if (_effectSystem == null)
        {
            _effectSystem = R_Effects.AdvPropEffect.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity);
            _effectSystem.Init(MainConstruct.CameraDistance, new PropellerEffectConfig(_effectSize, _effectWidthFactor, _effectShift, 
                _bubblesSizeFactor, _bubblesDuration, _bubblesDensityFactor, _nbFramesWakeAnimation, _fractionWake));
            // The carrier is created at low level of detail, after Init has configured the effect.
            _effectCarrier = CarryThisWithUs(_effectSystem.gameObject, LevelOfDetail.Low);
        }

        _effectCarrier.SetActive(allowedNow);
    }

    /// <summary>
    /// Assesses the response request. Respond to control inputs with an action or do something else in the game.
    /// </summary>
    /// <param name="sectorTimeStep">Sector frame data</param>
    /// <param name="controlValueNow">Control value requested</param>
    public override void AssessResponse(ISectorTimeStep sectorTimeStep, float controlValueNow)
    {
        var ddf = IsDisabledDueToWorldPosition();
        var amount = LerpTargetOutput(sectorTimeStep, ddf ? 0f : controlValueNow);

        if (!ddf)
        {
            // Flipping amount makes amount × PowerScale equal the control times |PowerScale|, and
            // the flipped sign sets the direction. With control 0.8 and PowerScale -2, amount
            // becomes -0.8, the argument is 1.6 and the thrust is negated.
            amount = Propulsion.PowerScale < 0 ? -amount : amount;
            var thrust = ThrustWithAvailablePower(amount * Propulsion.PowerScale) * (amount >= 0 ? 1 : -1);
            var force = thrust * Propulsion.PlacementForceFraction * ThrustFactorDueToVehicleSpeed();

            if (force == 0f)
            {
                // Returning here adds no sonar signature and requests no force when idle.
                return;
            }

            // Sonar signature scales with force magnitude, so reverse thrust is as loud as
            // forward.
            MainConstruct.PassiveSignatureRestricted.AddSonarSignature(Math.Abs(force));
            Vector3 yawedPitchedForwards = GetYawedPitchedForwards();
            // Unlike Jet, the whole force goes to the global pool at the block's world position,
            // with no direct centre-of-mass share.
            MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(
                yawedPitchedForwards * force, GameWorldPosition, enumForceType.Powered));
        }
    }

    /// <summary>
    /// Triggered based on emissions envelope. BlockStart + PowerTick - Performance demanding, only when the player can see it.
    /// </summary>
    /// <param name="dt">Delta-time timestep</param>
    public override void EmissionUpdate(ITimeStep dt)
    {
        if (null != _effectSystem && _effectCarrier?.IsObjectActive() == true)
        {
            if (P.Active) AbstractModule<EffectsProfile>.Instance.ParticleEffectSystemUpdate.Start();
            // The water level is looked up at the block's local position. The intensity keeps the
            // signs of PowerScale and Current, so running in reverse passes a negative value.
            _effectSystem.TheEmissionUpdateToCall(dt.DeltaTime, 
                GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition), 
                Power.FractionOfPowerRequestedThatWasProvided * Propulsion.PowerScale * LerpController.Current);
            if (P.Active) AbstractModule<EffectsProfile>.Instance.ParticleEffectSystemUpdate.Finish();
        }
    }

    /// <summary>
    /// Called when the pitch or yaw changes.
    /// </summary>
    protected override void OnYawPitchChange()
    {
        base.OnYawPitchChange();

        if (_blades != null)
        {
            Vector3 forwards = GetYawedPitchedForwards();
            _blades.SetForward(forwards);
        }
    }

    /// <summary>
    /// Triggered at the start of vehicle spawn. HOT modules require startup.
    /// </summary>
    public override void BlockStart()
    {
        base.BlockStart();
        // Blades are carried at low level of detail, and their callback is set straight after
        // creation so the first carried update already animates.
        _blades = CarryThisWithUs(0, LevelOfDetail.Low);
        _blades.Callback = Animate;
    }

    public override float GetPriority() {
        return 1f;
    }

    [MainThread("Handled automatically from the CarriedObject.")]
    public void Animate(ICarriedObjectReference obj, ITimeStep dt)
    {
        // The absolute PowerScale means a negative scale does not flip the spin, but Current's
        // sign does. For example, Current 1, full power and scale 2 give 1/3 per call.
        var spinSpeed = LerpController.Current * Power.FractionOfPowerRequestedThatWasProvided * (Mathf.Abs(Propulsion.PowerScale)) / 6f;
        // Multiplying by Time.timeScale stops the blades when the game's time scale is zero.
        obj.RotateAroundLocalAxis(Vector3.back, Time.timeScale * spinSpeed);
    }

    /// <summary>
    /// Appends a tooltip (hover over pop up within the construction GUI) about this block.
    /// </summary>
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.TitleAndDescription, new ProTipSegment_TitleSubTitle(
            _locFile.Get("SpecialName_Propeller", "Propeller"), _locFile.Get("SpecialDescription_Propeller", "Efficient propulsion that provides a medium amount of thrust in water")));
    }

    /// <summary>
    /// These defaults feed the PropellerEffectConfig and stay in place unless ItemSet finds item
    /// variables that override them.
    /// </summary>
    protected float _effectSize = 1.0f;

    protected float _effectWidthFactor = 1.5f;
    protected float _effectShift = -0.5f;

    protected float _bubblesSizeFactor = -1.0f;
    protected float _bubblesDuration = -1.0f;
    protected float _bubblesDensityFactor = 1.0f;

    protected int _nbFramesWakeAnimation = 10;
    protected float _fractionWake = 0.75f;
}
