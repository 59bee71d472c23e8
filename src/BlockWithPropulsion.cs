/*
 * Base for propulsion blocks that draw recurring power and scale their thrust with a power-scale
 * setting. ItemSet builds the recurring power request and hooks power-scale changes to
 * UpdateMaxPowerUse, which keeps the requested power and the cached _powerScaleFactor in step.
 * StateChanged registers the request, the propulsion module and the update callbacks with the
 * construct when the block becomes available, and removes them when it is lost. On each request
 * SetRequestLevel asks for a fraction of the maximum based on the lerped output.
 * ThrustWithAvailablePower turns the power actually supplied back into thrust.
 */
using System;
using SeltaVel.Blocks.Propulsion.Ui;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets.Lerping;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using UnityEngine;

public abstract class BlockWithPropulsion : CommonPropulsionBlock
{
	public PowerUserData PriorityData { get; } = new PowerUserData(34852U);

	public IPowerRequestRecurring Power { get; protected set; }

	public override float MaxPowerScale
	{
		get
		{
			return (float)PropulsionConstants.MaxPowerScale;
		}
	}

	/// <summary>
	/// A and B are the coefficients of powerRatio = A*s² + B*s, which ThrustWithAvailablePower
	/// solves for s. A + B is 1, so scale 1 gives ratio 1, and the max scale M gives M times (1 +
	/// the max power-use increase); e.g. M = 2 and an increase of 0.5 give A = B = 0.5, and s = 2
	/// gives 3 = 2 × 1.5.
	/// </summary>
	private static float PowerFactorQuadraticA
	{
		get;
	} = PropulsionConstants.MaxPowerScalePowerUseIncrease / (PropulsionConstants.MaxPowerScale - 1f);

	private static float PowerFactorQuadraticB
	{
		get;
	} = 1f - PropulsionConstants.MaxPowerScalePowerUseIncrease / (PropulsionConstants.MaxPowerScale - 1f);

	/// <summary>
	/// Power must exist before UpdateMaxPowerUse runs, since that method writes into it; the
	/// explicit call then seeds the figures for the current scale instead of waiting for a change.
	/// </summary>
	public override void ItemSet()
	{
		base.ItemSet();
		// The request stores its priority through PriorityData and calls SetRequestLevel to find
		// out how much of its maximum to ask for.
		Power = new PowerRequestRecurring(this, PowerRequestType, new Func<int>(PriorityData.Get), new Action<int>(PriorityData.Set))
		{
			fnSetRequestLevel = new Action<IPowerRequestRecurring>(SetRequestLevel)
		};
		Propulsion.PowerScale.SetChangeAction(new Action<float, float, ChangeFunctionCallType>(UpdateMaxPowerUse), false, false);
		UpdateMaxPowerUse(0f, 0f, default(ChangeFunctionCallType));
	}

	protected override SuperScreen GetSpecialTab(ConsoleWindow window)
	{
		return new StatsTab(window, this);
	}

	protected override void ConfigurePropulsion()
	{
		base.ConfigurePropulsion();
		Propulsion.ConfigurePowerScale(1f, (float)PropulsionConstants.MaxPowerScale);
	}

	public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
	{
		base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
		// Only on first placement is the scale pushed to the top of the 1..MaxPowerScale range set
		// in ConfigurePropulsion.
		Propulsion.PowerScale.Us = (float)PropulsionConstants.MaxPowerScale;
	}

	/// <summary>
	/// The arguments are ignored; both figures are recomputed from the current
	/// Propulsion.PowerScale.
	/// </summary>
	protected void UpdateMaxPowerUse(float newValue, float oldValue, ChangeFunctionCallType change)
	{
		Power.PowerUsePerFixedStep = MaxPowerUse();
		// Cached power-use factor at full output of the configured scale; SetRequestLevel divides
		// by it to express current output as a fraction of the full request.
		this._powerScaleFactor = PropulsionConstants.PowerUseFactor(Propulsion.PowerScale.Us);
	}

	protected virtual ILerpController LerpController
	{
		get;
	} = new LinearLerpController(2f);

	/// <summary>
	/// Thrust at scale 1 over ThrustPerPower gives the base draw, which the power-use factor then
	/// scales; e.g. MaxThrust 1000, ThrustPerPower 50 and a factor of 3 give 60.
	/// </summary>
	protected float MaxPowerUse()
	{
		return MaxThrust * PropulsionConstants.PowerUseFactor(Propulsion.PowerScale.Us) / this.ThrustPerPower;
	}

	protected abstract float ThrustPerPower
	{
		get;
	}

	/// <summary>
	/// When every bit of requested power arrived, thrust is just proportional to the control
	/// magnitude; otherwise it is rebuilt from the power actually used.
	/// </summary>
	protected float ThrustWithAvailablePower(float controlValue)
	{
		if (Power.FractionOfPowerRequestedThatWasProvided == 1f)
		{
			return MaxThrust * Mathf.Abs(controlValue);
		}
		// basePowerDraw is the power drawn at a scale of 1, that is, at full base thrust.
		float basePowerDraw = MaxThrust / ThrustPerPower;
		float powerUsed = Power.PowerUsed;
		float powerRatio = powerUsed / basePowerDraw;
		// Up to the base draw thrust is linear in power: MaxThrust 1000 and ThrustPerPower 50 give
		// a base draw of 20, so 10 power used gives 500 thrust.
		if (powerRatio <= 1f)
		{
			return MaxThrust * powerRatio;
		}
		// Positive root of A*s² + B*s = powerRatio; with A = B = 0.5 a ratio of 3 gives s = (-0.5
		// + sqrt(0.25 + 6)) / 1 = 2, which is then capped at the control magnitude.
		float thrustScale = (-PowerFactorQuadraticB + Mathf.Sqrt(PowerFactorQuadraticB * PowerFactorQuadraticB + 4f * PowerFactorQuadraticA * powerRatio)) / (2f * PowerFactorQuadraticA);
		thrustScale = Mathf.Min(thrustScale, Mathf.Abs(controlValue));
		return MaxThrust * thrustScale;
	}

	/// <summary>
	/// Dividing by the scale maps the control value into the -1..1 range of the current scale, e.g.
	/// 1.5 at scale 3 aims for 0.5; a zero scale aims for 0 instead of dividing by zero. The
	/// controller then moves toward the target by DeltaTime and reports where it is.
	/// </summary>
	protected float LerpTargetOutput(ISectorTimeStep sectorTimeStep, float controlValueNow)
	{
		float value = (Propulsion.PowerScale.Us == 0f) ? 0f : Mathf.Clamp(controlValueNow / Propulsion.PowerScale.Us, -1f, 1f);
		this.LerpController.AimFor(value);
		this.LerpController.Update(sectorTimeStep.DeltaTime);
		return this.LerpController.Current;
	}

	/// <summary>
	/// Only air and water types can be disabled: air when not above the water level, water when
	/// above it; every other type returns false.
	/// </summary>
	protected bool IsDisabledDueToWorldPosition()
	{
		if (Type == PropulsionBlockType.Air || Type == PropulsionBlockType.Water)
		{
			// At exactly the water level, aboveWater is false, so the air block counts as underwater.
			bool aboveWater = AltitudeAboveMeanSeaLevel > GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition);
			if (!aboveWater && Type == PropulsionBlockType.Air)
			{
				return true;
			}
			if (aboveWater && Type == PropulsionBlockType.Water)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The request level is the power-use factor at current output (scale times lerped output)
	/// relative to the factor at full output. Reversible blocks request by magnitude, others clamp
	/// negative levels to 0, and a zero cached factor requests nothing.
	/// </summary>
	private void SetRequestLevel(IPowerRequestRecurring t)
	{
		float currentPowerFactor = PropulsionConstants.PowerUseFactor(Propulsion.PowerScale.Us * this.LerpController.Current);
		float initialRequestLevel = (_powerScaleFactor == 0f) ? 0f : (currentPowerFactor / _powerScaleFactor);
		t.InitialRequestLevel = (CanRunInReverse ? Mathf.Abs(initialRequestLevel) : Mathf.Max(initialRequestLevel, 0f));
	}

	/// <summary>
	/// Removal mirrors registration item for item; the delegates built for unregistering compare
	/// equal to the registered ones because they wrap the same method on the same instance.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(Power);
			MainConstruct.ThrustersRestricted.AddPropulsion(Propulsion);
			MainConstruct.SchedulerRestricted.RegisterForUpdate(new Action<ITimeStep>(EmissionUpdate));
			MainConstruct.SchedulerRestricted.RegisterForHalfPerSecond(new Action<ITimeStep>(CheckPlacementAndDirectForceFractions));
			MainConstruct.iBlockTypeStorage.PropulsionStore.Add(Propulsion);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(Power);
			MainConstruct.ThrustersRestricted.RemovePropulsion(Propulsion);
			MainConstruct.SchedulerRestricted.UnregisterForUpdate(new Action<ITimeStep>(EmissionUpdate));
			MainConstruct.SchedulerRestricted.UnregisterForHalfPerSecond(new Action<ITimeStep>(CheckPlacementAndDirectForceFractions));
			MainConstruct.iBlockTypeStorage.PropulsionStore.Remove(Propulsion);
		}
	}

	/// <summary>
	/// Max power use repeats MaxPowerUse's formula at the max scale. Top speed is only listed when
	/// finite, and the space note only when space is required; its square side is 1 + 2 × radius,
	/// so radius 2 gives 5x5.
	/// </summary>
	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo blockTechInfo = new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_MaxForce", "Max force"), MaxThrust * PropulsionConstants.MaxPowerScale).AddSpec(_locFile.Get("TechInfo_MaxPowerUse", "Max power use"), Rounding.R0(MaxThrust * PropulsionConstants.PowerUseFactor(PropulsionConstants.MaxPowerScale) / ThrustPerPower));
		if (TopSpeed != float.PositiveInfinity)
		{
			blockTechInfo.AddSpec(_locFile.Get("TechInfo_TopSpeedIs", "Top speed is"), TopSpeed);
		}
		if (SpaceRequiredBehindPropulsion != 0f)
		{
			blockTechInfo.AddStatement(_locFile.Format("TechInfo_MinimalEmptySpaceNeeded", "Minimal empty space needed behind {0} is {1} meters with a surface radius of {2}x{2}m²", new object[]
			{
				Name,
				SpaceRequiredBehindPropulsion,
				1 + 2 * RadiusForSpaceRequiredBehindPropulsion
			}));
		}
		blockTechInfo.AddStatement(_locFile.Get("TechInfo_ReversedRollPropulsionModes", "Can operate in main, thruster, reversed thruster, roll, reversed roll propulsion modes"));
		return blockTechInfo;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int maxCharPerLine = 500;
		// Current thrust is what the available power yields at the lerped output, reduced by the
		// placement force fraction, while fullThrust is base thrust times the scale.
		float thrust = ThrustWithAvailablePower(LerpController.Current * Propulsion.PowerScale.Us) * Propulsion.PlacementForceFraction;
		float fullThrust = this.MaxThrust * Mathf.Abs(Propulsion.PowerScale.Us);
		float powerUsed = Power.PowerUsed;
		float powerUsePerFixedStep = Power.PowerUsePerFixedStep;
		// Up to MaxThrust the efficiency is the base ThrustPerPower; above it, it is thrust over
		// the power actually used, or 0 when none was used.
		float currentThrustPerPower = (thrust <= this.MaxThrust) ? this.ThrustPerPower : ((powerUsed == 0f) ? 0f : (thrust / powerUsed));
		float maxThrustPerPower = (powerUsePerFixedStep == 0f) ? 0f : (fullThrust / powerUsePerFixedStep);
		tip.Add(Position.AfterSpecialInteraction, new ProTipSegment_BarWithTextOnIt(maxCharPerLine, _locFile.Format("Tip_Thrust", "Thrust: {0}/{1}", new object[]
		{
			Rounding.R0(thrust),
			Rounding.R0(fullThrust)
		}), Mathf.Clamp01(thrust / fullThrust), true));
		tip.Add(Position.AfterSpecialInteraction, new ProTipSegment_BarWithTextOnIt(maxCharPerLine, _locFile.Format("Tip_Power", "Power use: {0}/{1}", new object[]
		{
			Rounding.R0(powerUsed),
			Rounding.R0(powerUsePerFixedStep)
		}), Mathf.Clamp01(powerUsed / powerUsePerFixedStep), true));
		tip.Add(Position.AfterSpecialInteraction, new ProTipSegment_Text(maxCharPerLine, _locFile.Format("Tip_ThrustPerPower", "Thrust/power: <<{0}>>", new object[]
		{
			Rounding.R1(currentThrustPerPower)
		})));
		tip.Add(Position.AfterSpecialInteraction, new ProTipSegment_Text(maxCharPerLine, _locFile.Format("Tip_MaxThrustPerPower", "Thrust/power at max output: <<{0}>>", new object[]
		{
			Rounding.R1(maxThrustPerPower)
		})));
		tip.Add(Position.AfterSpecialInteraction, new ProTipSegment_Text(maxCharPerLine, _locFile.Format("Tip_BelowThrustPerPower", "Thrust/power below {0} thrust: <<{1}>>", new object[]
		{
			Rounding.R1(MaxThrust),
			Rounding.R1(ThrustPerPower)
		})));
		// Direction is shown only for reversible blocks with nonzero output.
		if (CanRunInReverse && LerpController.Current != 0f)
		{
			string text = (LerpController.Current >= 0f) ? _locFile.Get("Tip_Direction_Forward", "Forward") : _locFile.Get("Tip_Direction_Reverse", "Reverse");
			string value = (LerpController.Current >= 0f) ? ("<*" + text + "*>") : ("<!" + text + "!>");
			tip.Add(Position.AfterSpecialInteraction, new ProTipSegment_TextWithValue(maxCharPerLine, _locFile.Format("Tip_Direction", "Thrust direction:", new object[0]), value, false, 0.35f));
		}
		// Air and water messages are exclusive; the early return just ends the method.
		if (IsDisabledDueToWorldPosition())
		{
			if (Type == PropulsionBlockType.Air)
			{
				tip.Add(Position.BelowSpecialInteraction, new ProTipSegment_Text(maxCharPerLine, _locFile.Get("Tip_PropulsionInWater", "<#Below water, propulsion block disabled#>")));
				return;
			}
			if (Type == PropulsionBlockType.Water)
			{
				tip.Add(Position.BelowSpecialInteraction, new ProTipSegment_Text(maxCharPerLine, _locFile.Get("Tip_PropulsionOutOfWater", "<#Above water, propulsion block disabled#>")));
			}
		}
	}

	public override StandardPropulsionModule Propulsion { get; set; } = new StandardPropulsionModule(31622U);

	protected abstract PowerRequestType PowerRequestType { get; }

	/// <summary>
	/// Starts at 1 and is overwritten by UpdateMaxPowerUse during ItemSet.
	/// </summary>
	private float _powerScaleFactor = 1f;

	public static ILocFile _locFile = Loc.GetFile("Base_BlockWithPropulsion");
}
