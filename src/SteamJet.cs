/*
 * Models a steam thruster block that keeps a small tank of its own, turns that steam into thrust
 * every fixed update, and registers itself with the construct's control, heat, thruster and
 * scheduler systems. Steam reaches it through AddSteam once a pipe feeler has listed it in the
 * node's Jets and Consumers lists, and the tank's fill level sets a pressure from 0 to 10.
 * RunFixedUpdate turns pressure, power scale, control value and the MaxSteam setting into steam
 * drain, force, heat and particles. A half-second scheduled check refreshes the direct-force split
 * and the clearance fraction. Hot is null until ComponentStart runs, and RunFixedUpdate and
 * StateChanged both use it.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.BaseClasses;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Regulation.Particles;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;

public class SteamJet : SteamPipe, IExtraCommonPropulsionBlock, IHasPropulsion, IPowerScale, IYawPitchAngle, IHasEffects, ISteamConsumer, ISteamStatsConnector
{
	/// <summary>
	/// Its MaxSteam setting is capped at JetSteamPerSec in ItemSet and limits both steam draw and
	/// thrust. Its SavedSteamCache is a fill fraction that is restored once in ComponentStart.
	/// </summary>
	public SteamJetData Data { get; protected set; } = new SteamJetData(1u);

	public AdvStimuliiModule Control { get; protected set; } = new AdvStimuliiModule(93u);

	public EffectToggle EffectToggle { get; protected set; } = new EffectToggle(25324u);

	public StandardPropulsionModule Propulsion { get; protected set; } = new StandardPropulsionModule(31622u);

	public static PropulsionBlockType Type => PropulsionBlockType.Steam;

	/// <summary>
	/// Created in ComponentStart; RunFixedUpdate, StateChanged and the heat calls all assume that
	/// has already happened.
	/// </summary>
	public BlockModule_Hot Hot { get; protected set; }

	/// <summary>
	/// Yaw rotation about Y, rebuilt by OnYawChange. It stays identity until a yaw change is
	/// applied.
	/// </summary>
	public Quaternion YawAngleRotation { get; private set; } = Quaternion.identity;

	public Quaternion PitchAngleRotation { get; private set; } = Quaternion.identity;

	/// <summary>
	/// Thrust at full control for the current pressure and power scale. RunFixedUpdate writes it
	/// and the tooltip divides by it.
	/// </summary>
	protected float MaxScaledThrust;

	protected float MaxSteamUsed;

	/// <summary>
	/// MaxSteamUsed scaled by the control value; this is what RunFixedUpdate drains from the tank
	/// each second.
	/// </summary>
	protected float SteamUsed;

	public override SteamPartType PartType => SteamPartType.Jet;

    public bool SupportsYawPitchAngle => true;


    public float ClearanceNeeded => PropulsionConstants.SteamJetClearance;

	public float TopSpeed => PropulsionConstants.SteamJetTopSpeed;

	/// <summary>
	/// Thrust at full pressure (10) and the full steam rate; RunFixedUpdate scales it by
	/// Pressure/10 to get NominalMaxForce.
	/// </summary>
	public float MaxThrust => SteamConstants.JetSteamPerSec * SteamConstants.JetThrustPerSteam;

	public float BaseThrust { get; protected set; }

	public float ActualThrust { get; protected set; }

	public float Capacity { get; protected set; }

	/// <summary>
	/// Kept between 0 and 10 by AddSteam, as 10 × Amount / Capacity.
	/// </summary>
	public float Pressure { get; protected set; }

	public float Amount { get; protected set; }

	public ulong LastFlowFrame { get; set; }

	public float VentPressure => 0f;

	/// <summary>
	/// Capacity must be set before any AddSteam call, because AddSteam divides by it, and a zero
	/// capacity would make Pressure 0/0. Control.Configure wires RunControl and RunControlFromDrive
	/// as the stimulus callbacks.
	/// </summary>
	public override void ItemSet()
	{
		Capacity = 5000f;
		Data.MaxSteam.Max = SteamConstants.JetSteamPerSec;
		Control.Configure(this, RunControl, RunControlFromDrive);
		base.ItemSet();
		Propulsion.Name = Name;
		Propulsion.OptionalControlModule = Control;
		Control.AllowLinkageToDrives = true;
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		Data.Jet = this;
		Propulsion.ConfigurePropulsion(this, Type, null, MaxThrust);
		Propulsion.Presets |= AvailablePresets.Standard;
		Hot = new BlockModule_Hot(this)
		{
			Block = this,
			TemperatureIncreaseUnderFullUsagePerSecond = 10f,
			CoolingFractionPerSecond = 0.1f
		};
		// Heat is weighted toward the block's rear (-LocalForward), the side the exhaust leaves
		// from.
		Hot.SetWeightings(-base.LocalForward);
		Hot.TotalTemperatureWeighting = 10f;

        // The guard makes the saved fill load only once per instance. For example, SavedSteamCache
        // 0.4 with Capacity 5000 gives Amount 2000 and Pressure 4. Passing false keeps this
        // restore out of the vented-steam stats.
        if (!_wasLoaded)
        {
            this.AddSteam(Data.SavedSteamCache * this.Capacity, false);
            _wasLoaded = true;
        }
    }

    private bool _wasLoaded = false;

	public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
	{
		base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
		PropulsionDefaults.SetDefaults(Propulsion);
	}

	/// <summary>
	/// Each feeler pass re-registers the jet on its node. SteamPipeNode.PriorToSendingOutFeelers
	/// empties these lists before a pass, so without this the jet would drop off the network after
	/// a relink.
	/// </summary>
	public override void FeelerFlowDown(SteamPipeFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		base.Node.Jets.Add(this);
		base.Node.Consumers.Add(this);
	}

	/// <summary>
	/// Entry point for the pipe network. It records the requested amount in the node's SteamVented
	/// stats when the node has stats. The protected overload with false handles internal drain and
	/// the load restore.
	/// </summary>
	public void AddSteam(float amountAdded)
	{
		this.AddSteam(amountAdded, true);
	}

	protected void AddSteam(float amountAdded, bool addToStats)
	{
		// Negative amounts drain the tank. For example, with Capacity 5000, Amount 1000 plus 1500
		// gives 2500 and Pressure 5, while 1000 minus 1500 floors at 0. The stats call below adds
		// the requested amount, not this clamped change.
		Amount = Mathf.Clamp(Amount + amountAdded, 0f, Capacity);
		Pressure = Mathf.Min(10f * Amount / Capacity, 10f);
		if (addToStats)
		{
			base.Node.Stats?.SteamVented.Add(amountAdded);
		}
	}

	public void RunFixedUpdate(float deltaTime)
	{
		// Steam rate is the smaller of the pressure-limited rate and the MaxSteam setting, scaled
		// by |PowerScale|. For example, at Pressure 5 the first term is half of JetSteamPerSec, so
		// a MaxSteam above that has no further effect.
		MaxSteamUsed = Mathf.Abs(Propulsion.PowerScale) * Mathf.Min(SteamConstants.JetSteamPerSec * Pressure / 10f, Data.MaxSteam);
		SteamUsed = MaxSteamUsed * Propulsion.ControlValueNow;
		MaxScaledThrust = MaxSteamUsed * SteamConstants.JetThrustPerSteam;
		Hot.TemperatureIncreaseUnderFullUsagePerSecond = PropulsionConstants.MaxJetHotObjectHeatPerSec(MaxScaledThrust);
		// The propulsion module's nominal force tracks pressure, so an emptying tank lowers the
		// force it plans with.
		Propulsion.NominalMaxForce = MaxThrust * Pressure / 10f;
		// The MaxSteam cap is applied again here in thrust units, so the slider limits force even
		// when the force module asks for more.
		BaseThrust = Mathf.Min(Propulsion.ControlValueNow * Propulsion.GetForceToApplyAssumingFullPower(), Data.MaxSteam * SteamConstants.JetThrustPerSteam);
		ActualThrust = BaseThrust * ThrustFactorDueToVehicleSpeed();
		// Drain happens after this tick's thrust is computed from the old pressure, so lower
		// pressure only takes effect next tick.
		AddSteam((0f - SteamUsed) * deltaTime, false);
		// Only positive thrust produces force, heat and particles. Zero or negative thrust still
		// drains steam above.
		if (ActualThrust > 0f)
		{
			Vector3 thrustDirection = -GetYawedPitchedBackwards();
			// Thrust is split by DirectForceFraction. For example, 0.25 with ActualThrust 1000
			// puts 750 at the block's position and 250 through the centre-of-mass pool.
			base.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.MainHullLocal.Acquire().Initialise((1f - Propulsion.DirectForceFraction) * ActualThrust * thrustDirection, LocalPositionInMainConstruct));
			if (Propulsion.DirectForceFraction > 0f)
			{
				base.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.ComForcePool.Acquire().Initialise(Propulsion.DirectForceFraction * ActualThrust * thrustDirection));
			}
			// The usage fraction feeds the heat model, which was scaled per tick from
			// MaxScaledThrust a few lines above.
			Hot.AddUsage(BaseThrust / Data.MaxSteam);
			RunParticles(SteamUsed);
		}
		// Below the local water level the block is cooled and adds sonar signature equal to
		// |ActualThrust|. This happens whether or not it is thrusting.
		if (AltitudeAboveMeanSeaLevel <= GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition))
		{
			Hot.WaterCooling();
			MainConstruct.PassiveSignatureRestricted.AddSonarSignature(Math.Abs(ActualThrust));
		}
	}

	/// <summary>
	/// Moves the shared vent particle system one block behind this jet, points it backward and
	/// emits one burst. sizeFactor 1 is reached when steamUsed is half of ExhaustMaxSizeAt.
	/// Examples: factor 0.5 gives emission 3, size 3, speed 5.5; factor 1 gives 5, 5, 10.
	/// </summary>
	protected void RunParticles(float steamUsed)
	{
		ParticleSystemWrapper steamVentParticles = SteamExhaust.SteamVentParticles;
		float sizeFactor = 2f * steamUsed / SteamConstants.ExhaustMaxSizeAt;
		steamVentParticles.Transform.position = ParentConstruct.SafeLocalToGlobal(LocalPosition - LocalForward);
		steamVentParticles.Transform.forward = ParentConstruct.SafeLocalDirectionToGlobalDirection(-LocalForward);
		steamVentParticles.EmissionRate = Interp.TwoPointsClamped(0f, 1f, 1f, 5f, sizeFactor);
		steamVentParticles.StartSize = Interp.TwoPointsClamped(0f, 1f, 1f, 5f, sizeFactor);
		steamVentParticles.StartSpeed = Interp.TwoPointsClamped(0f, 1f, 1f, 10f, sizeFactor);
		steamVentParticles.Emit();
	}

    #region Helpers----------------------------

    public void AttachStats(SteamStats stats)
    {
    }

    #endregion

	public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Steam_Jet");

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to a steam pipe with a boiler that produces steam.");
	}

	/// <summary>
	/// The specs are built from the fixed 5000 steam figure and TopSpeed, not from the current
	/// MaxSteam setting or pressure.
	/// </summary>
	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_MaxForce", "Max force"), 5000f * SteamConstants.JetThrustPerSteam).AddSpec(_locFile.Get("TechInfo_MaxSteamUse", "Max steam use"), 5000f).AddSpec(_locFile.Get("TechInfo_TopSpeedIs", "Top speed is"), TopSpeed)
			.AddStatement(_locFile.Get("TechInfo_OperatingModes", "Can operate in main, thruster, reversed thruster, roll, reversed roll propulsion modes"))
			.AddStatement(_locFile.Format("TechInfo_MinimalEmptySpaceNeeded", "Minimal empty space needed behind {0} is {1} meters with a surface radius of 0.5m", Name, ClearanceNeeded));
	}

	/// <summary>
	/// Builds the editor window with a response section, a control section, the common propulsion
	/// tab, a MaxSteam slider and a resting-drive bar. The builders are only registered here, and
	/// ActivateGui comes last so that all of them are present.
	/// </summary>
	public override void Secondary(Transform T)
	{
		ResponderUi UI = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Propulsion Editor"));
		UI.RespondingModule.Add(new NamedItem<IRespondingModule>(Propulsion, _locFile.Get("Header_PropulsionResponse", "Propulsion Response")));
		UI.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Header_PropulsionAdv", "Propulsion Control")));
		UI.AddExtraBuilder(delegate(ConsoleWindow w)
		{
			w.EnsureThisScreen(new CommonPropulsionExtraTab(UI.Windows[0], this));
		});

		UI.AddExtraBuilder(delegate (ConsoleWindow window)
		{
			window.AllScreens[0].CreateHeader(_locFile.Get("Header_Drive", "Drive"), new ToolTip(_locFile.Get("Header_Drive_Tip", "Adjust the desired drive of the propulsion.")));

			ScreenSegmentStandardHorizontal segment = window.AllScreens[0].CreateStandardHorizontalSegment();
			segment.SqueezeSides = false;
			segment.AddInterpretter(SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider<SteamJetData>(Data, (SteamJetData x) => "MaxSteam"));

			ScreenSegmentStandardHorizontal driveSegment = window.AllScreens[0].CreateStandardHorizontalSegment();
			driveSegment.SqueezeSides = false;
			// The bar runs from -1 to 1 and writes the new value to GovernedValue.Us on the
			// propulsion module. Its label shows the resting and current drive to three decimals.
			driveSegment.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(SeltaVel.Ui.Consoles.Getters.M.m<AdvRespondingModuleVariableGoverner>(-1f), SeltaVel.Ui.Consoles.Getters.M.m<AdvRespondingModuleVariableGoverner>(1f), SeltaVel.Ui.Consoles.Getters.M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue), SeltaVel.Ui.Consoles.Getters.M.m<AdvRespondingModuleVariableGoverner>(0.05f), SeltaVel.Ui.Consoles.Getters.M.m<AdvRespondingModuleVariableGoverner>(0f), Propulsion, SeltaVel.Ui.Consoles.Getters.M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingDrive", "Resting <<drive>> {0}, current <<drive>> {1}", Rounding.R3(I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate(AdvRespondingModuleVariableGoverner I, float f)
			{
				I.GovernedValue.Us = f;
			}, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingDrive_Change", "Set drive from {0} to {1}", I.GovernedValue, f), SeltaVel.Ui.Consoles.Getters.M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingDrive_Tip", "Set the drive of the propulsion module"))), "drive"));
		});
		UI.ActivateGui();
	}

	public virtual void ExtraBuild(ConsoleUiScreen screen)
	{
	}

	/// <summary>
	/// The name line is always written. The thrust bar and pressure bar need a pipe node, so an
	/// unconnected jet stops after the name.
	/// </summary>
	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(this.item.DisplayName + SeltaVel.Blocks.SteamEngines.Ui.SteamSharedUiHelper.GetSteamSystemIdString(Stats), this.item.Description.ToString());
        if (this.Node == null) return;
		// Guards against dividing by zero when no steam is available. For example, control 0.5
		// with NominalMaxForce 800 and MaxScaledThrust 1000 fills 0.4 of the bar.
		float thrustFraction = MaxScaledThrust == 0f ? 0f : Mathf.Clamp01(Propulsion.ControlValueNow * Propulsion.NominalMaxForce / MaxScaledThrust);
		tip.Add(Position.Body_Bottom, new ProTipSegment_BarWithDoubleTextOnIt(SteamConstants.TooltipBarWidth, _locFile.Format("Tip_ThrustOutput", "Thrust: {0}/{1}", Rounding.R0(this.Propulsion.ControlValueNow * this.Propulsion.NominalMaxForce), Rounding.R0(MaxScaledThrust)), _locFile.Format("Tip_SteamUse", "Steam/s: {0}/{1}", Rounding.R0(this.SteamUsed), Rounding.R0(this.MaxSteamUsed)), thrustFraction, 0.5f));
		SeltaVel.Blocks.SteamEngines.Ui.SteamSharedUiHelper.AppendPipePressureBar(tip, Node);
		this.Propulsion.GetInteractionMessage(tip);
	}

	/// <summary>
	/// Returns 1/v^((v/(2·topSpeed))²), with v the speed along normalDirection floored at 1, so
	/// reversing or slow motion gives 1. With topSpeed 50: v 10 gives about 0.977, v 50 gives about
	/// 0.376, and v 100 gives 0.01.
	/// </summary>
	public static float GetThrustScaleForSpeed(IMainConstructBlock mainConstruct, Vector3 normalDirection, float topSpeed)
	{
		float axialSpeed = mainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(normalDirection);
		axialSpeed = Mathf.Max(axialSpeed, 1f);
		return Mathf.Clamp01(1f / Mathf.Pow(axialSpeed, Mathf.Pow(axialSpeed / (topSpeed * 2f), 2f)));
	}

	public float ThrustFactorDueToVehicleSpeed()
	{
		// An infinite TopSpeed skips the speed falloff entirely.
		if (float.IsInfinity(TopSpeed))
		{
			return 1f;
		}
		return GetThrustScaleForSpeed(MainConstruct, GameWorldForwards, TopSpeed);
	}

    #region Yaw & Pitch--------------------

    /// <summary>
    /// Passes through to the propulsion module; RunFixedUpdate uses its absolute value to scale
    /// steam draw.
    /// </summary>
    public float PowerScale
    {
        get => this.Propulsion.PowerScale.Us;
        set => this.Propulsion.PowerScale.Us = value;
    }

    public float YawAngle
    {
        get => this.EffectToggle.YawAngle.Us;
        set => this.EffectToggle.YawAngle.Us = value;
    }

    public float PitchAngle
    {
        get => this.EffectToggle.PitchAngle.Us;
        set => this.EffectToggle.PitchAngle.Us = value;
    }

    #endregion

    #region Yaw & Pitch--------------------

    /// <summary>
    /// The mesh uses yaw then pitch, the same product GetYawedPitchedBackwards uses, so the model's
    /// visible angle matches the thrust direction.
    /// </summary>
    protected void OnYawPitchChange()
    {
        this.ChunkStuff.SetMeshAdditionalLocalRotation(this.YawAngleRotation * this.PitchAngleRotation);
    }

    protected void OnYawChange(float newYaw, float oldYaw, ChangeFunctionCallType changeType)
    {
        this.YawAngleRotation = QuaternionExtensions.Euler(0f, newYaw, 0f);
        this.OnYawPitchChange();
    }

    protected void OnPitchChange(float newPitch, float oldPitch, ChangeFunctionCallType changeType)
    {
        this.PitchAngleRotation = QuaternionExtensions.Euler(newPitch, 0f, 0f);
        this.OnYawPitchChange();
    }

    /// <summary>
    /// Hooks the angle change actions on EffectToggle. These keep the cached rotations and the mesh
    /// in step with YawAngle and PitchAngle.
    /// </summary>
    public override void ComponentSubClassStart()
    {
        base.ComponentSubClassStart();
        if (this.SupportsYawPitchAngle)
        {
            this.EffectToggle.PitchAngle.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(this.OnPitchChange), true, false);
            this.EffectToggle.YawAngle.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(this.OnYawChange), true, false);
        }
    }

    /// <summary>
    /// With both angles at zero this skips the quaternion maths and returns the block's world
    /// backward vector. Otherwise it rotates Vector3.back by yaw then pitch and then by the block's
    /// world rotation. RunFixedUpdate negates the result to get the thrust direction.
    /// </summary>
    public Vector3 GetYawedPitchedBackwards()
    {
        Vector3 result;
        if (this.SupportsYawPitchAngle && (this.EffectToggle.YawAngle.Us != 0f || this.EffectToggle.PitchAngle.Us != 0f))
        {
            result = this.GameWorldRotation * (this.YawAngleRotation * this.PitchAngleRotation * Vector3.back);
        }
        else
        {
            result = -this.GameWorldForwards;
        }
        return result;
    }

    #endregion

    public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		// A clearance fraction below 0.3 is an error, from 0.3 up to 1 is a warning, and exactly 1
		// is fine. For example, 0.5 raises the warning.
		if (Propulsion.PlacementForceFraction < 0.3f)
		{
			updater.FlagError(this, _locFile.Get("Error_NotEnoughRooEfficiencyReduced", "Not enough free room behind, efficiency greatly reduced!!"));
		}
		else if (Propulsion.PlacementForceFraction < 1f)
		{
			updater.FlagWarning(this, _locFile.Get("Error_NotEnoughRoom2", "Not enough free room behind"));
		}
	}

	/// <summary>
	/// The five registrations are mirrored, so every system the block joins when it becomes
	/// available is left again when it is lost. ControlsRestricted receives every change and
	/// decides for itself what to do.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			base.MainConstruct.AdvStimuliiRestricted.AddControllableBlock(Control);
			base.MainConstruct.HotObjectsRestricted.AddHotObject(Hot);
			base.MainConstruct.ThrustersRestricted.AddPropulsion(Propulsion);
			base.MainConstruct.SchedulerRestricted.RegisterForHalfPerSecond(CheckPlacementAndDirectForceFractions);
			base.MainConstruct.iBlockTypeStorage.PropulsionStore.Add(Propulsion);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			base.MainConstruct.AdvStimuliiRestricted.RemoveControllableBlock(Control);
			base.MainConstruct.HotObjectsRestricted.RemoveHotObject(Hot);
			base.MainConstruct.ThrustersRestricted.RemovePropulsion(Propulsion);
			base.MainConstruct.SchedulerRestricted.UnregisterForHalfPerSecond(CheckPlacementAndDirectForceFractions);
			base.MainConstruct.iBlockTypeStorage.PropulsionStore.Remove(Propulsion);
		}
		base.MainConstruct.ControlsRestricted.AddRemove(change, Propulsion);
	}

	/// <summary>
	/// Runs every half second while attached. DirectForceFraction feeds the force split in
	/// RunFixedUpdate, and PlacementForceFraction feeds CheckStatus.
	/// </summary>
	protected virtual void CheckPlacementAndDirectForceFractions(ITimeStep dt)
	{
		Propulsion.DirectForceFraction = PropulsionModuleHelpers.CalculateDirectForceFraction(IsOnSubConstructable, MainConstruct.PartPhysicsRestricted.MassInterface.LCOM, LocalPosition, Propulsion.OrientationWithRespectToConstruct);
		Propulsion.PlacementForceFraction = PropulsionModuleHelpers.CheckPlacement(this, ClearanceNeeded, Type);
	}

	public override void FinalOptionalInitialisationStage()
	{
		base.FinalOptionalInitialisationStage();
		// Only vehicles get the values computed at once; other construct types wait for the first
		// scheduled check.
		if (MainConstruct.GetConstructableType() == enumConstructableTypes.vehicle)
		{
			CheckPlacementAndDirectForceFractions(new TimeStep(0f));
		}
	}

	/// <summary>
	/// Plain stimuli run at full strength 1, while drive-linked stimuli pass their drive value
	/// through.
	/// </summary>
	protected void RunControl(StimulusDirection stimDirection)
	{
		Propulsion.RunOnStimuls(stimDirection, 1f);
	}

	protected virtual void RunControlFromDrive(StimulusDirection stimDirection, float driveValue)
	{
		Propulsion.RunOnStimuls(stimDirection, driveValue);
	}
}
