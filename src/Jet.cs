/*
 * Implements a jet propulsion block and the shared propulsion tuning constants. Each physics step,
 * AssessResponse turns the lerped control value into forward force and heat usage. BlockStart
 * creates the heat module before any other member reads it. StateChanged then registers that
 * module and the shift handler with the construct. ItemSet reads per-item effect values, and
 * ToggleEffects passes them into the particle system once, when it first builds that system.
 * EmissionUpdate then drives the particle system from power, throttle, speed and the smoke colour
 * kept in Data.
 */
using UnityEngine;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Forces;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.Particles;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Effects;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Profiling;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;



public class Jet : BlockWithPropulsion
{
    static Jet()
    {
        // Runs once per type, before the first Jet is used, so this change-log entry is added a
        // single time however many jets exist.
        ConfigurationManagement.Instance.Add(new Change(new V(2, 2), ChangeType.Patch, "Modding", "Ability to add changes to the patch notes change log by using static constructors in block classes"));
        // The localisation file is static and shared by every Jet; Name, the tooltip and the UI
        // labels all read from it.
        _locFile = Loc.GetFile("Air_Jet");
    }
    /// <summary>
    /// We are not the size of the block (0.5f, 0.5f, 0.5f) but half of it
    /// </summary>
    protected float JetSize = .5f;

    /// <summary>
    /// These are defaults only; ItemSet replaces each one whenever the item defines a variable of
    /// the same name.
    /// </summary>
    protected float _effectSize = 0.5f;
    protected float _lightShift = 0.3f;
    protected float _flameShift = 0.5f;

    protected float _flameLengthMultiplier = 1.0f;
    protected float _flameLengthAdded = 0.25f;

    protected float _flameRatio = 0.4f;
    protected float _flameMaxRatio = 1.0f;

    protected float _smokeDensityFactor = 1.0f;
    protected float _smokeSizeFactor = 1.0f;
    protected float _smokeDuration = 5.0f;
    protected float _trailThickness = 0.5f;

    public static ILocFile _locFile;

    /// <summary>
    /// Stays null until ToggleEffects first runs, which is why EmissionUpdate and OnShift both
    /// check it before use.
    /// </summary>
    private AdvancedJetEffects _effectSystem;

    /// <summary>
    /// Thermal management simulation.
    /// </summary>
    protected BlockModule_Hot Hot { get; set; }

    protected override PowerRequestType PowerRequestType => PowerRequestType.Propulsion;

    public override PropulsionBlockType Type => PropulsionBlockType.Jet;
    public override string Name => _locFile.Get("SpecialName", "Jet", true);
    public override float MaxThrust => PropulsionConstants.BaseJetForce;
    protected override float ThrustPerPower => PropulsionConstants.JetThrustPerPower;
    public override float SpaceRequiredBehindPropulsion => PropulsionConstants.JetClearance;
    public override float TopSpeed => PropulsionConstants.JetTopSpeed;
    /// <summary>
    /// With reverse disabled, AssessResponse only ever applies positive force.
    /// </summary>
    protected override bool CanRunInReverse => false;

    /// <summary>
    /// Called when the item data is changed.
    /// </summary>
    public override void ItemSet()
    {
        // Each GetFloat passes the current field as its fallback, so a variable missing from the
        // item leaves the default unchanged. The config is only read when ToggleEffects first
        // creates the effect system, so later calls do not reach an existing one.
        base.ItemSet();
        _effectSize = item.Code.Variables.GetFloat("EffectSize", _effectSize);
        _lightShift = item.Code.Variables.GetFloat("LightShift", _lightShift);
        _flameShift = item.Code.Variables.GetFloat("FlameShift", _flameShift);

        _flameLengthMultiplier = item.Code.Variables.GetFloat("FlameLengthMultiplier", _flameLengthMultiplier);
        _flameLengthAdded = item.Code.Variables.GetFloat("FlameLengthAdded", _flameLengthAdded);

        _flameRatio = item.Code.Variables.GetFloat("FlameRatio", _flameRatio);
        _flameMaxRatio = item.Code.Variables.GetFloat("FlameMaxRatio", _flameMaxRatio);

        _smokeDensityFactor = item.Code.Variables.GetFloat("SmokeDensityFactor", _smokeDensityFactor);
        _smokeSizeFactor = item.Code.Variables.GetFloat("SmokeSizeFactor", _smokeSizeFactor);
        _smokeDuration = item.Code.Variables.GetFloat("SmokeDuration", _smokeDuration);

        _trailThickness = item.Code.Variables.GetFloat("TrailThickness", _trailThickness);
    }


    /// <summary>
    /// Assesses the response request. Respond to control inputs with an action or do something else in the game.
    /// </summary>
    /// <param name="sectorTimeStep">Sector frame data</param>
    /// <param name="controlValueNow">Control value requested</param>
    public override void AssessResponse(ISectorTimeStep sectorTimeStep, float controlValueNow)
    {
        // When the world position disables the block, zero is passed as the target, so the lerped
        // output still steps toward zero but no force or heat is produced.
        var ddf = IsDisabledDueToWorldPosition();
        var amount = LerpTargetOutput(sectorTimeStep, ddf ? 0f : controlValueNow);

        if (!ddf)
        {
            // This is recomputed every step and overwrites the 4 set in BlockStart. For example,
            // MaxThrust 500 at PowerScale 1 gives 500^0.8/15 ≈ 9.6, and at PowerScale 4 gives
            // 2000^0.8/15 ≈ 29.2.
            Hot.TemperatureIncreaseUnderFullUsagePerSecond = PropulsionConstants.MaxJetHotObjectHeatPerSec(Mathf.Abs(MaxThrust * Propulsion.PowerScale));
            var thrust = ThrustWithAvailablePower(amount * Propulsion.PowerScale);
            // The raw thrust is scaled down by the block's placement fraction, by the drop-off at
            // high vehicle speed and by the altitude modifier.
            var appliedForce = Propulsion.PlacementForceFraction * thrust * ThrustFactorDueToVehicleSpeed() *
                       MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier;
            // A zero or negative result skips both the force and the heat, so the block only heats
            // up while it is actually pushing.
            if (appliedForce > 0f)
            {
                Vector3 yawedPitchedForwards = GetYawedPitchedForwards();
                // The non-direct share is applied at the block's local position, so it can create
                // torque. For example, a DirectForceFraction of 0.25 puts 75% of the force here.
                MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.MainHullLocal.Acquire().Initialise(yawedPitchedForwards *
                    appliedForce * (1f - Propulsion.DirectForceFraction), LocalPositionInMainConstruct, enumForceType.Powered));

                if (Propulsion.DirectForceFraction > 0f)
                {
                    // The direct share goes to the centre-of-mass pool with no position, so this
                    // part of the force pushes without turning the vehicle.
                    MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.ComForcePool.Acquire().Initialise(
                        yawedPitchedForwards * appliedForce * Propulsion.DirectForceFraction, enumForceType.Powered));
                }

                float heatForce = PropulsionConstants.MaxJetHotObjectHeatPerSec(thrust);
                // Usage is the heat at the actual thrust divided by the heat at full thrust,
                // clamped to 0..1. Thrust at half of MaxThrust × PowerScale gives 0.5^0.8 ≈ 0.57.
                Hot.AddUsage(Mathf.Clamp01(heatForce / Hot.TemperatureIncreaseUnderFullUsagePerSecond));
            }

        }
    }
    protected override void ToggleEffects(bool allowedNow, bool previousState, ChangeFunctionCallType changeType)
    {
        // Rebuilds if either the carrier or the system is missing, so both are always replaced
        // together.
        if (_effectCarrier == null || _effectSystem == null)
        {
            _effectSystem = R_Effects.AdvancedJetEffect.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity);
            // Carrying the effect object with the block keeps it following the vehicle; the
            // returned carrier is what gets switched on and off.
            _effectCarrier = CarryThisWithUs(_effectSystem.gameObject);
            _effectSystem.Init(MainConstruct.CameraDistance, new JetEffectConfig(_effectSize, _lightShift, _flameShift,
                _flameLengthAdded, _flameLengthMultiplier, _flameRatio, _flameMaxRatio, _smokeDensityFactor, _smokeSizeFactor, _smokeDuration));
        }

        // Deactivating the carrier also halts EmissionUpdate, which checks that the carrier is
        // active.
        _effectCarrier.SetActive(allowedNow);
    }

    /// <summary>
    /// Called when the pitch or yaw changes.
    /// </summary>
    protected override void OnYawPitchChange()
    {
        base.OnYawPitchChange();
        // Quaternion multiplication applies the right-hand rotation first, so the mesh is pitched
        // in local space and then yawed.
        ChunkStuff.SetMeshAdditionalLocalRotation(YawAngleRotation * PitchAngleRotation);
    }


    /// <summary>
    /// Triggered based on emissions envelope. BlockStart + PowerTick - Performance demanding, only when the player can see it.
    /// </summary>
    /// <param name="dt">Delta-time timestep</param>
    public override void EmissionUpdate(ITimeStep dt)
    {
        if (null != _effectSystem && _effectCarrier?.IsObjectActive() == true)
        {
            // Effect intensity is the fraction of power provided times the magnitude of the lerped
            // output. For example, 0.8 power and 0.5 throttle give 0.4.
            float allowedNow = Power.FractionOfPowerUsePerFixedStepThatWasProvided * Mathf.Abs(LerpController.Current);
            float forwardSpeed = MainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(GameWorldForwards);
            // Above 8 forward speed along the block's facing, the effect is told to use its
            // drizzle mode.
            bool drizzle = forwardSpeed > 8f;
            // The profiler start and finish bracket only the effect update, and both run only
            // while profiling is active.
            if (P.Active) AbstractModule<EffectsProfile>.Instance.ParticleEffectSystemUpdate.Start();
            Color us = Data.SmokeColor.Us;
            // Only the copy gets the particle alpha; the stored alpha stays 0 or 1 as the on/off
            // flag that the UI toggle writes.
            us.a = ParticleEffectManager.ParticleAlphaConstant;
            // Smoke emission is enabled from the stored alpha, not from the copy's replaced alpha.
            _effectSystem.EmissionUpdate(dt.DeltaTime, drizzle, allowedNow, Data.SmokeColor.Us.a > 0.2f, us);
            if (P.Active) AbstractModule<EffectsProfile>.Instance.ParticleEffectSystemUpdate.Finish();
        }
    }

    /// <summary>
    /// Generate code-driven Scrapbox UI
    /// </summary>
    /// <param name="screen">UI screen component.</param>
    public override void ExtraBuild(ConsoleUiScreen screen)
    {
        base.ExtraBuild(screen);

        ScreenSegmentStandard smokeToggleSegment = screen.CreateStandardSegment(InsertPosition.FitAfter);
        smokeToggleSegment.AddInterpretter(new SubjectiveToggle<JetData>(
           Data, M.m<JetData>(I => _locFile.Get("CustomSmokeColor", "Thruster custom smoke color")), M.m<JetData>(delegate (JetData I)
           {
               ProTip proTip = new ProTip();
               proTip.Add(_locFile.Get("CustomSmokeColor_Tip", "Enable/disable thruster custom smoke color (set to (0 ; 0 ; 0) to disable the smoke emission)"));
               return proTip;
           }), delegate (JetData I, bool b)
           {
               // Toggling keeps the RGB values and writes the alpha as 1 or 0, so switching smoke
               // off and on again restores the same colour.
               I.SmokeColor.Us = new Color(I.SmokeColor.Us.r, I.SmokeColor.Us.g, I.SmokeColor.Us.b, b ? 1f : 0f);
           }, null, (JetData I) => I.SmokeColor.Us.a >= 0.2f));

        ScreenSegmentStandard colourSegment = screen.CreateStandardSegment(InsertPosition.FitAfter);
        // The colour sliders and preview appear only while custom smoke is on, using the same
        // alpha threshold as EmissionUpdate.
        colourSegment.SetConditionalDisplay(() => Data.SmokeColor.Us.a > 0.2f);

        ColorBuilder colorBuilder = new ColorBuilder(colourSegment);
        colorBuilder.RgbAdjust(Data.SmokeColor, useHsv: false);
        
        colourSegment.AddInterpretter(new SubjectiveColorDisplay<JetData>(
            Data, M.m<JetData>(_locFile.Get("Popup_ColorPreview", "Color preview")), M.m<JetData>(new ToolTip(_locFile.Get("Popup_SmokeColorPreview_Tip", "The color of the thruster smoke"))), M.m<JetData>(I => I.SmokeColor)) { PrescribedHeight = new PixelSizing(150f) }); 
    }

    /// <summary>
    /// Appends a tooltip (hover over pop up within the construction GUI) about this block.
    /// </summary>
    /// <param name="tip">ProTip object</param>
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        tip.SetSpecial(UniqueTipType.TitleAndDescription, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName_Jet", "Jet engine"), _locFile.Get("SpecialDescription_Jet", "Medium efficiency propulsion that provides large amounts of thrust while above water")));

        // This reads Hot, which BlockStart creates.
        tip.Add(new ProTipSegment_TextAdjustable(500, Hot.FormattedTemperatureString), Position.SwapTwo);
    }

    /// <summary>
    /// Triggered at the start of vehicle spawn. HOT modules require startup.
    /// </summary>
    public override void BlockStart()
    {
        base.BlockStart();
        // The heat module is created here, so BlockStart must run before AssessResponse,
        // AppendToolTip or StateChanged use Hot. The 4 below is only a starting value until
        // AssessResponse replaces it.
        Hot = new BlockModule_Hot(this)
        {
            Block = this,
            // Total Temp at the LocalForward - TemperatureIncreaseUnderFullUsagePerSecond (= TemperatureIncreasePerSecond we need to accumulate to reach a steady state(ratio range 0-1)) 
            TemperatureIncreaseUnderFullUsagePerSecond = 4f,
            // Coolingtemp of the block 
            CoolingFractionPerSecond = .1f
        };
        // Weighting is set toward the negative local forward axis, the side the thrust leaves
        // from.
        Hot.SetWeightings(-LocalForward);
        Hot.TotalTemperatureWeighting = .1f;
    }


    public override float GetPriority() {
        return 5f;
    }
    /// <summary>
    /// Triggered when dynamic state changes, like inside construction or a part of construct.
    /// </summary>
    /// <param name="change">The state the block has changed to</param>
    public override void StateChanged(IBlockStateChange change) {
        base.StateChanged(change);
        // Registering the heat module and the shift handler here, and removing both below, keeps
        // each registration paired with its removal for the block's time in the construct.
        if (change.IsAvailableToConstruct) {
            MainConstruct.HotObjectsRestricted.AddHotObject(Hot);
            MainConstruct.SchedulerRestricted.RegisterForOnShiftEvent(OnShift);
        }
        else if (change.IsLostToConstructOrConstructLost) {
            MainConstruct.HotObjectsRestricted.RemoveHotObject(Hot);
            MainConstruct.SchedulerRestricted.UnregisterForOnShiftEvent(OnShift);
        }
    }

    private void OnShift() {
        // The effect system may not exist yet, so the shift is forwarded only when it does.
        _effectSystem?.OnShift();
    }

    /// <summary>
    /// Holds the smoke colour that the UI edits and EmissionUpdate reads; its alpha doubles as the
    /// smoke on/off flag.
    /// </summary>
    public JetData Data { get; set; } = new JetData(137u);

}

public class PropulsionConstants
{
    public const float UI_EXAMPLE_ENGINE_PPM = 600f;
    public const float UI_EXAMPLE_ENGINE_PPV = 50f;
    public const float UI_EXAMPLE_ENGINE_POWER_PER_BUYCOST = 5f;

    /// <summary>
    /// Power scale tops out at 4, and at that scale power use rises by up to 50% beyond linear, as
    /// PowerUseFactor shows.
    /// </summary>
    public static float MaxPowerScale => 4f;
    public static float MaxPowerScalePowerUseIncrease => 0.5f;

    public static float BasePropellerForce => 300f;
    public static float PropellerThrustPerPower => 40f;
    public static float PropellerTopSpeed => 100f;
    public static float PropellerClearance => 8f;

    public static float BaseJetForce => 500f;
    public static float JetThrustPerPower => 25f;
    public static float JetTopSpeed => 150f;
    public static float JetClearance => 10f;

    public static float BaseIonForce => 150f;
    public static float IonThrustPerPower => 15f;
    public static float IonTopSpeed => 150f;
    public static float IonClearance => 10f;

    public static float SteamJetTopSpeed => 120f;
    public static float SteamJetClearance => 20f;

    public static float BaseWheelForce => 100f;
    public static float WheelThrustPerPower => 60f;
    public static float BaseWheelTopSpeed => 60f;
    public static float WheelMaxTurnAngle => 45f;
    public static float BaseWheelSteeringSpeed => 120f;

    public static float SailTopSpeed => UI_EXAMPLE_ENGINE_PPV;

    public static float PowerUseFactor(float powerScale)
    {
        // The sign is dropped, so negative scales cost the same power as positive ones.
        powerScale = Mathf.Abs(powerScale);
        float useFactor = 1f;
        if (powerScale > 1f)
        {
            // The extra cost grows linearly from scale 1 to MaxPowerScale and is clamped there.
            // Scale 2.5 gives a factor of 1.25 and a result of 3.125, scale 4 gives 6, and scale 6
            // gives 9; any scale up to 1 returns itself.
            useFactor = 1f + MaxPowerScalePowerUseIncrease * Mathf.Clamp01(
                (powerScale - 1f) / (MaxPowerScale - 1f));
        }
        return powerScale * useFactor;
    }

    public static float MaxJetHotObjectHeatPerSec(float maxThrust)
    {
        // The 0.8 exponent makes heat grow more slowly than thrust: doubling thrust raises heat by
        // about 1.74 times.
        return Mathf.Pow(maxThrust, 0.8f) / 15f;
    }

    public static float GetSpeedLimitForceFactor(float speed, float topSpeed)
    {
        // The exponent (speed/(2·topSpeed))² is small at low speed, so the factor stays near 1 and
        // then falls steeply. With topSpeed 150, speed 50 gives ≈ 0.90, speed 150 gives 150^-0.25
        // ≈ 0.29, and speed 300 gives 1/300. Speed 0 gives 0^0 = 1, and speeds below 1 clamp to 1.
        return Mathf.Clamp01(1f / Mathf.Pow(speed, Mathf.Pow(speed / (topSpeed * 2f), 2f)));
    }

}
