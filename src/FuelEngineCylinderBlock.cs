/*
 * Models one engine cylinder. A feeler pass registers it on its engine node and clears its lists
 * of injectors, carburettors, exhausts and turbos, which attachments then refill. Each tick
 * UseFuelAndAddHeat raises HeatFraction in proportion to fuel burned. RunCooling then lowers it
 * using base cooling, exhaust cooling scaled by venting and the node's radiator share, latching
 * Overheated between two thresholds. DistributeExhaust spreads exhaust gas over section consumers.
 * PrecalcMaxPowerWithNoHeat fills a power lookup that MaxPowerWithNoHeat, PowerWithNoHeat and the
 * tooltip read back.
 */
using UnityEngine;
using SeltaVel.Ui.Displayer;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Localisation;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Types;
using SeltaVel.Blocks.FuelEngines.Helper_classes;
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Constants;

public class FuelEngineCylinderBlock : FuelEngineComponent
{
	public static ILocFile _locFile = Loc.GetFile("FuelEngines_Cylinder");

	/// <summary>
	/// Set by DistributeExhaust to the fuel per second at the live or precalc relative RPM.
	/// </summary>
	public float FuelBurned;

	public bool Overheated;

	/// <summary>
	/// Read by the tooltip, which multiplies it by the heat power factor to show current power.
	/// </summary>
	public float CurrentNoHeatPower;

	/// <summary>
	/// UseFuelAndAddHeat caps this at 1, and RunCooling maps it to Hot.Temperature at 200 degrees
	/// per unit of fraction.
	/// </summary>
	public float HeatFraction { get; private set; }

	/// <summary>
	/// Sums the counts reported by each attached carburettor; it is zero when no carburettor is
	/// attached.
	/// </summary>
	public int SuperChargerCount
	{
		get
		{
			int count = 0;
			for (int i = 0; i < Carbs.Count; i++)
			{
				count += Carbs[i].SuperChargerCount;
			}
			return count;
		}
	}

	public int TurboChargerCount
	{
		get
		{
			int count = 0;
			for (int i = 0; i < Carbs.Count; i++)
			{
				count += Carbs[i].TurboChargerCount;
			}
			return count;
		}
	}

	/// <summary>
	/// The four attachment collections are emptied by FeelerFlowDown, refilled as attachments and
	/// neighbours are found, then finalised by ReaddingFinished.
	/// </summary>
	public ISimpleSafeCollection<FuelEngineInjectorBlock> Injectors = new SimpleSafeCollection<FuelEngineInjectorBlock>(6, true);

	public ISimpleSafeCollection<FuelEngineCarbBlock> Carbs = new SimpleSafeCollection<FuelEngineCarbBlock>(6, true);

	public ISimpleSafeCollection<ExhaustComponent> Exhausts = new SimpleSafeCollection<ExhaustComponent>(6, true);

	public ISimpleSafeCollection<ExhaustComponent> Turbos = new SimpleSafeCollection<ExhaustComponent>(6, true);

	public List<ExhaustSection> Sections { get; } = new List<ExhaustSection>();

	public int LastExhaustSpreadId { get; set; } = int.MinValue;

	/// <summary>
	/// Caches no-heat power by integer key. PrecalcMaxPowerWithNoHeat writes it; MaxPowerWithNoHeat
	/// and PowerWithNoHeat read it.
	/// </summary>
	private FuelEngineOutputLookup NoHeatPowerLookup = new FuelEngineOutputLookup();

	/// <summary>
	/// Holds whether the previous ExternalVentingFactor result was below 1. That result decides how
	/// unlinked exhausts are counted on the next call.
	/// </summary>
	private bool HadBlockedExhaust = false;

	protected override int ConnectionType
	{
		get
		{
			return 0;
		}
	}

	/// <summary>
	/// Only exhaust neighbours reachable from this direction are taken. Plain exhausts are always
	/// added, but a turbo is added only when its local position is the point being checked.
	/// </summary>
	protected override void OtherNodeNetworkFound(BlockComponentBase link, Vector3i pointToCheck, Vector3i arrayDirection, Vector3i localDirection)
	{
		ExhaustComponent exhaustComponent = link as ExhaustComponent;
		if ((Block)exhaustComponent == (Block)null)
		{
			return;
		}
		if (exhaustComponent.AccessibleFromArrayDirection(arrayDirection, false))
		{
			exhaustComponent.AddCylinder(this);
			if (exhaustComponent.LinkedUp)
			{
				exhaustComponent.Node.LocationsWhereExhaustEnters.Add(exhaustComponent);
			}
			if (!exhaustComponent.IsTurbo)
			{
				Exhausts.Add(exhaustComponent);
			}
			else if (exhaustComponent.LocalPosition == pointToCheck && exhaustComponent is FuelEngineTurboChargerBlock turbo)
			{
				Turbos.Add(turbo);
			}
		}
	}

	public override void ItemSet()
	{
		base.ItemSet();
		// Starts with full weighting; CoolingPerSecondBeforeModifier later lowers it by the
		// exhaust share of cooling.
		Hot.TotalTemperatureWeighting = 1f;
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		if (!base.LinkedUp)
		{
			return;
		}
		if (Overheated)
		{
			updater.FlagError(this, _locFile.Get("Error_Overheating", "Overheating"));
		}
		float ventingFactor = ExternalVentingFactor();
		// ExternalVentingFactor is called before the count test, so it updates HadBlockedExhaust
		// even for a cylinder with no exhausts.
		if ((Exhausts.Count > 0 || Turbos.Count > 0) && ventingFactor < 1f)
		{
			updater.FlagWarning(this, _locFile.Get("Warning_OneExhaust", "At least one exhaust isn't externally vented"));
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Keeps the hot object registered on the construct only while the block belongs to it.
		if (change.IsAvailableToConstruct)
		{
			base.MainConstruct.HotObjectsRestricted.AddHotObject(Hot);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			base.MainConstruct.HotObjectsRestricted.RemoveHotObject(Hot);
		}
	}

	/// <summary>
	/// Clearing first and setting feeler.lastCylinder lets attachments processed later in the same
	/// pass, such as injectors, add themselves to this cylinder.
	/// </summary>
	public override void FeelerFlowDown(FuelEngineFeeler feeler)
	{
		Injectors.Clear();
		Carbs.Clear();
		Exhausts.Clear();
		Turbos.Clear();
		Sections.Clear();
		Node.Cylinders.Add(this);
		feeler.lastCylinder = this;
	}

	[MainThread("Called only from the main thread")]
	public void DistributeExhaust(bool isPrecalc)
	{
		if (Node == null || Sections.Count == 0)
		{
			return;
		}
		// A precalc pass uses the node's precalc RPM, so live gas values stay untouched.
		float relativeRpm = (isPrecalc ? Node.RpmToPrecalc : Node.RelativeRpm);
		FuelBurned = GetFuelPerSec(relativeRpm);
		int consumerCount = 0;
		for (int i = 0; i < Sections.Count; i++)
		{
			ExhaustSection section = Sections[i];
			consumerCount += section?.Consumers.Count ?? 0;
		}
		float totalGas = FuelConstants.ExhaustGasPerFuel * FuelBurned;
		// Gas is split evenly per consumer, not per section. For example, 6 gas over sections
		// holding 1 and 2 consumers gives each consumer 2.
		float gasPerConsumer = totalGas / (float)consumerCount;
		for (int j = 0; j < Sections.Count; j++)
		{
			ExhaustSection section = Sections[j];
			for (int k = 0; k < section.Consumers.Count; k++)
			{
				ExhaustComponent consumer = section.Consumers[k];
				// A live pass adds gas to both the consumer and its section. A precalc pass only
				// raises turbocharger PrecalcPressure.
				if (!isPrecalc)
				{
					consumer.NewGasAmount += gasPerConsumer;
					consumer.NewGasPressure += gasPerConsumer;
					section.NewGasAmount += gasPerConsumer;
					section.NewPressure += gasPerConsumer;
				}
				else if (consumer is FuelEngineTurboChargerBlock turbo)
				{
					turbo.PrecalcPressure += gasPerConsumer;
				}
			}
		}
	}

	public bool HasBlockedExhaust()
	{
		if (Exhausts.Count <= 0 && Turbos.Count <= 0)
		{
			return false;
		}
		return ExternalVentingFactor() < 1f;
	}

	/// <summary>
	/// Averages the airflow modifiers of exhausts and turbos, then clamps the result to 0..1. A
	/// linked exhaust with no exit info counts as 0. Callers that need a defined result check for
	/// an empty list first.
	/// </summary>
	public float ExternalVentingFactor()
	{
		float total = 0f;
		for (int i = 0; i < Exhausts.Count; i++)
		{
			// Unlinked exhausts count 1 only when the previous result was not blocked. Example:
			// one linked exhaust at 0.5 and one unlinked gives (0.5+1)/2 = 0.75. The next call
			// then gives (0.5+0)/2 = 0.25.
			total += (Exhausts[i].LinkedUp ? ((Exhausts[i].ExitInfo == null) ? 0f : Exhausts[i].ExitInfo.AirflowModifier) : ((!HadBlockedExhaust) ? 1 : 0));
		}
		for (int j = 0; j < Turbos.Count; j++)
		{
			total += (Turbos[j].LinkedUp ? ((Turbos[j].ExitInfo == null) ? 0f : Turbos[j].ExitInfo.AirflowModifier) : ((!HadBlockedExhaust) ? 1 : 0));
		}
		float factor = Mathf.Clamp01(total / (float)(Exhausts.Count + Turbos.Count));
		HadBlockedExhaust = factor < 1f;
		return factor;
	}

	public void UseFuelAndAddHeat(EngineModelTick tick)
	{
		// Fuel is taken at the tick's relative RPM and adds to the tick total, so an overheated
		// cylinder contributes nothing.
		float fuelPerSec = GetFuelPerSec(tick.RelativeRpm);
		tick.FuelUsed += fuelPerSec;
		// Heat per fuel is divided by 100 to work in fractions. For example, fuel 1/s, HeatPerFuel
		// 10 and step 0.1 add 0.01.
		HeatFraction += fuelPerSec * (FuelConstants.HeatPerFuel / 100f) * tick.TimeStep;
		HeatFraction = Mathf.Min(HeatFraction, 1f);
	}

	protected float ExhaustBaseCoolingPerSecond(out bool hasObstructed)
	{
		int exhaustCount = Exhausts.Count + Turbos.Count;
		// Without exhausts the venting factor is forced to 0, which avoids averaging over an empty
		// list.
		float ventingFactor = ((exhaustCount == 0) ? 0f : ExternalVentingFactor());
		hasObstructed = ventingFactor < 1f;
		return FuelConstants.CoolingPerExhaust * (float)exhaustCount * ventingFactor;
	}

	protected float CoolingPerSecondBeforeModifier(float radiatorFactor = 1f)
	{
		// With no node, only base cooling applies and the temperature weighting is left unchanged.
		if (this.Node == null || Exhausts == null)
		{
			return FuelConstants.BaseCooling;
		}
		float exhaustCooling = ExhaustBaseCoolingPerSecond(out var _);
		float radiatorCooling = Node.CoolingPerCylinder * radiatorFactor;
		float totalCooling = FuelConstants.BaseCooling + exhaustCooling + radiatorCooling;
		// The weighting is the share of cooling not done by exhausts. For example, base 1, exhaust
		// 2 and radiator 1 give 1 - 2/4 = 0.5.
		Hot.TotalTemperatureWeighting = 1f - exhaustCooling / totalCooling;
		return totalCooling;
	}

	public void RunCooling(EngineModelTick tick)
	{
		// The multiplier depends on the current heat fraction, so cooling strength varies with
		// temperature.
		float coolingFactor = FuelConstants.CoolingFactorForHeatFraction(HeatFraction);
		float cooling = CoolingPerSecondBeforeModifier() * coolingFactor;
		// Hysteresis: Overheated stays set until the fraction drops below FixedAtHeatFraction.
		// OverheatedNow goes to the main thread because it plays sound and posts UI text.
		if (HeatFraction > FuelConstants.OverheatAtFraction)
		{
			Overheated = true;
			HeatFraction = Mathf.Min(HeatFraction, 0.95f);
			GameEvents.Callbacks.DispatchToMainThread(OverheatedNow);
		}
		else if (HeatFraction < FuelConstants.FixedAtHeatFraction)
		{
			Overheated = false;
			HeatFraction = Mathf.Max(HeatFraction, 0f);
		}
		// Cooling is subtracted after the threshold checks, so the 0.95 cap and the 0 floor apply
		// to the value before cooling.
		HeatFraction -= cooling / 100f * tick.TimeStep;
		Hot.Temperature = HeatFraction * 200f;
	}

	private void OverheatedNow()
	{
		SoundRequest soundInfo = item.Sounds.CreateSoundRequest(0, GameWorldPosition);
		Pooler.GetPool<AdvSoundManager>().PlaySound(soundInfo);
		// The on-screen message appears only for the local player's team, while the sound plays
		// for every team.
		if (GAME_STATE.MyTeam == GetTeam())
		{
			SeltaVel.Ui.Special.InfoStore.InfoStore.Add(_locFile.Get("Input_CylinderHasOverheated", "Cylinder has overheated!! It's disabled until it cools down!"));
		}
	}

	public float GetMaximumFuelUse(bool ignoreOverheated = true)
	{
		// With the default argument an overheated cylinder burns nothing. GetStableHeatFraction
		// passes false to get the nominal rate.
		if (Overheated & ignoreOverheated)
		{
			return 0f;
		}
		if (Carbs.Count == 0 && Injectors.Count == 0)
		{
			return FuelConstants.CylinderFuelPerSec;
		}
		// Example: two carburettors and one injector give 2 × CarbFuelPerSec + InjectorFuelPerSec.
		// A bare cylinder uses CylinderFuelPerSec instead.
		return (float)Carbs.Count * FuelConstants.CarbFuelPerSec + (float)Injectors.Count * FuelConstants.InjectorFuelPerSec;
	}

	public float GetFuelPerSec(float rpmFraction, bool ignoreOverheated = true)
	{
		if (rpmFraction <= 0f)
		{
			return 0f;
		}
		// Fuel use is linear in the RPM fraction, and fractions of zero or below give 0.
		return GetMaximumFuelUse(ignoreOverheated) * rpmFraction;
	}

	public float MaxPowerWithNoHeat(int rpmLimit = -1, bool forFullPriority = true)
	{
		if (rpmLimit == -1)
		{
			// The default of -1 means the governing block's maximum relative RPM as a percent, so
			// 0.8 becomes 80.
			rpmLimit = Mathf.RoundToInt(100f * (float)Node.GoverningBlock.Data.MaximumRelativeRpm);
		}
		// Full priority uses the lowest priority in use across the construct's fuel engine nodes,
		// instead of this engine's own.
		int priority = (forFullPriority ? base.MainConstruct.NodeSetsRestricted.FuelEngineNodes.MinPriorityUsed : ((int)Node.GoverningBlock.PriorityData.Priority));
		int keyForPriorityAndDemand = FuelEngineOutputLookup.GetKeyForPriorityAndDemand(priority, rpmLimit);
		return NoHeatPowerLookup.Get(keyForPriorityAndDemand);
	}

	public float PowerWithNoHeat(float lookupPosition)
	{
		// Interpolates linearly between integer lookup keys, so 3.25 blends keys 3 and 4 at 25%. A
		// position of -0.5 gives lower 0 and upper 0, so key 0 is returned directly.
		int lower = ((lookupPosition < 0f) ? 0 : Mathf.FloorToInt(lookupPosition));
		int upper = Mathf.CeilToInt(lookupPosition);
		float lowerPower = NoHeatPowerLookup.Get(lower);
		if (lower == upper)
		{
			return lowerPower;
		}
		float upperPower = NoHeatPowerLookup.Get(upper);
		return Interp.TwoPoints(lower, upper, lowerPower, upperPower, lookupPosition);
	}

	public float PrecalcMaxPowerWithNoHeat(int demandKey, bool storeResult = true)
	{
		// Power is computed from the attachments at the precalc RPM. It is stored under demandKey
		// unless storeResult is false.
		float relativeRpm = Node.RpmToPrecalc;
		float power = 0f;
		if (Carbs.Count == 0 && Injectors.Count == 0)
		{
			power = FuelConstants.CylinderFuelPerSec * FuelConstants.BaseFuelToPower * relativeRpm;
		}
		else
		{
			for (int i = 0; i < Carbs.Count; i++)
			{
				power += Carbs[i].FuelPerSec * Carbs[i].PowerPerFuel(isPrecalc: true) * relativeRpm;
			}
			for (int j = 0; j < Injectors.Count; j++)
			{
				power += Injectors[j].FuelPerSec * Injectors[j].PowerPerFuel(isPrecalc: true) * relativeRpm;
			}
		}
		if (storeResult)
		{
			NoHeatPowerLookup.Set(demandKey, power);
		}
		return power;
	}

	public void ReaddingFinished()
	{
		// Each collection is finalised after re-adding, and only then are the carburettors told
		// that re-adding has finished.
		Turbos.Done();
		Exhausts.Done();
		Injectors.Done();
		Carbs.Done();
		for (int i = 0; i < Carbs.Count; i++)
		{
			Carbs[i].ReaddingFinished();
		}
	}

	/// <summary>
	/// Returns -1 when there is no node, no cooling at all, or when the steady state would pass the
	/// overheat threshold. relativeRpm is a percent.
	/// </summary>
	public float GetStableHeatFraction(int relativeRpm = 100)
	{
		if (Node == null)
		{
			return -1f;
		}
		float cooling = FuelConstants.BaseCooling + Node.CoolingPerCylinder + ExhaustBaseCoolingPerSecond(out var _);
		if (cooling == 0f)
		{
			return -1f;
		}
		float fuelUse = GetMaximumFuelUse(ignoreOverheated: false) * ((float)relativeRpm / 100f);
		float fuelBurned = fuelUse * FuelConstants.HeatPerFuel;
		// The ratio of heat produced to cooling is mapped back to the heat fraction that gives
		// that cooling factor.
		float value = fuelBurned / cooling;
		float heatFraction = FuelConstants.HeatFractionForCoolingFactor(value);
		if (heatFraction > FuelConstants.OverheatAtFraction)
		{
			return -1f;
		}
		return heatFraction;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		int squareWidth = 500;
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Cylinder"), _locFile.Get("SpecialDescription", "Uses fuel to produce power."));
		if (Node == null)
		{
			return;
		}
		VarFloatClamp maximumRelativeRpm = Node.GoverningBlock.Data.MaximumRelativeRpm;
		// The RPM limit line appears only when the limit is below 100%.
		if (maximumRelativeRpm < 1f)
		{
			tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_EngineRpmLimit", "Engine RPM limit: <<{0}%>>", Rounding.R0(100f * maximumRelativeRpm))));
		}
		float rpmProgressFraction = Node.RpmRelativeToLimit;
		float maximumFuelUse = GetMaximumFuelUse();
		float heatMultiplier = FuelConstants.HeatPowerFactor(HeatFraction);
		float maxNoHeatPower = MaxPowerWithNoHeat();
		float powerAtThisPoint = CurrentNoHeatPower * heatMultiplier;
		float currentFuelPerSec = Node.RelativeRpm * maximumFuelUse;
		// Fuel rates are converted for display with GameConstants.MaterialToFuelRatio.
		float currentFuelPerMinute = currentFuelPerSec / GameConstants.MaterialToFuelRatio;
		float theoreticalCoolingFactor = FuelConstants.CoolingFactorForHeatFraction(HeatFraction);
		float gasFromBurning = currentFuelPerSec * FuelConstants.ExhaustGasPerFuel;
		int exhaustCount = Turbos.Count + Exhausts.Count;
		float maxFuelPerSecCurrentlyAvailable = maximumRelativeRpm * maximumFuelUse;
		float maxFuelPerMinuteCurrentlyAvailable = maxFuelPerSecCurrentlyAvailable / GameConstants.MaterialToFuelRatio;
		// Larger values get fewer decimal places: power over 100 shows none, and fuel over 10
		// shows one.
		float powerRounded = ((powerAtThisPoint > 100f) ? Rounding.R0(powerAtThisPoint) : Rounding.R1(powerAtThisPoint));
		float fuelRounded = ((currentFuelPerMinute > 10f) ? Rounding.R1(currentFuelPerMinute) : Rounding.R2(currentFuelPerMinute));
		float maxFuelRounded = ((maxFuelPerMinuteCurrentlyAvailable > 10f) ? Rounding.R1(maxFuelPerMinuteCurrentlyAvailable) : Rounding.R2(maxFuelPerMinuteCurrentlyAvailable));
		tip.Add(Position.Beneath, new ProTipSegment_BarWithTextOnIt(squareWidth, _locFile.Format("Tip_Fuel/Second", "Materials/second: {0}/{1}", fuelRounded, maxFuelRounded), rpmProgressFraction));
		tip.Add(Position.Beneath, new ProTipSegment_BarWithTextOnIt(squareWidth, _locFile.Format("Tip_Temperature", "Temperature: {0}{1}C", Rounding.R1(HeatFraction * 100f), "°"), HeatFraction));
		tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_CurrentPower", "Current power: <<{0}>>", powerRounded)));
		// A zero fuel rate shows 0 power per material, avoiding a division by zero.
		tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_Power/Fuel", "Power/material: <<{0}>>", Rounding.R1((currentFuelPerMinute == 0f) ? 0f : (powerAtThisPoint / currentFuelPerMinute)))));
		// This is evaluated at the RPM limit. A negative result hides the stable power line and
		// adds the cooling warning at the end.
		float stableHeatFraction = GetStableHeatFraction(Mathf.RoundToInt(maximumRelativeRpm * 100f));
		if (stableHeatFraction >= 0f)
		{
			tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_StablePower", "Stable power: <<{0}>> (<<{1}{2}C>>)", Rounding.R1(maxNoHeatPower * FuelConstants.HeatPowerFactor(stableHeatFraction)), Rounding.R1(100f * stableHeatFraction), "°")));
		}
		if (exhaustCount > 0)
		{
			tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_GasesFromFuel", "Gases from burning: <<{0}>>", Rounding.R2(gasFromBurning))));
		}
		tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_HeatFromFuel", "Heat from burning: <<{0}{1}C/s>>", Rounding.R2(currentFuelPerSec * FuelConstants.HeatPerFuel), "°")));
		AppendCoolingToolTip(tip, squareWidth);
		tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_TemperatureCoolingMultiplier", "Temperature cooling multiplier: <<x{0}>>", Rounding.R1(theoreticalCoolingFactor))));
		tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Format("Tip_TemperatureDecreasesPower", "Temperature decreases power to: <<{0}%>>", Rounding.R1(heatMultiplier * 100f))));
		AttachmentToolTip(tip, squareWidth);
		if (stableHeatFraction < 0f)
		{
			tip.Add(Position.Beneath, new ProTipSegment_Text(squareWidth, _locFile.Get("Tip_NotEnoughCooling", "<!Not enough cooling, cylinder can overheat!>")));
		}
	}

	protected void AppendCoolingToolTip(ProTip tip, int width)
	{
		// Lists base, exhaust and radiator cooling without the temperature multiplier. An
		// obstructed exhaust uses an alternate text format.
		float totalCooling = FuelConstants.BaseCooling;
		string exhaustText = "";
		if (Exhausts.Count > 0 || Turbos.Count > 0)
		{
			float value = ExhaustBaseCoolingPerSecond(out var hasObstructed);
			totalCooling += value;
			if (!hasObstructed)
			{
				exhaustText = _locFile.Format("String_Exhaust", "<<{0}{1}C/s>> exh", Rounding.R2(value), "°");
			}
			else
			{
				exhaustText = _locFile.Format("String_Exhaust2", "<#{0}{1}C/s#> exh", Rounding.R2(value), "°");
			}
		}
		string radiatorText = "";
		// Node is dereferenced without a check. AppendToolTip calls this only after returning
		// early when Node is null.
		if (Node.CoolingPerCylinder > 0f)
		{
			totalCooling += Node.CoolingPerCylinder;
			radiatorText = _locFile.Format("String_Radiator", "<<{0}{1}C/s>> rad", Rounding.R2(Node.CoolingPerCylinder), "°");
		}
		string coolingText = _locFile.Format("String_CelsiusPerSecond", "<<{0}{1}C/s>>", Rounding.R2(totalCooling), "°");
		// Adds commas only when both parts exist, so a single part sits alone in the parentheses.
		if (exhaustText.Length != 0 && radiatorText.Length != 0)
		{
			coolingText = coolingText + " (" + exhaustText + ", " + radiatorText + ")";
		}
		else if (exhaustText.Length != 0 || radiatorText.Length != 0)
		{
			coolingText = coolingText + " (" + exhaustText + radiatorText + ")";
		}
		tip.Add(Position.Beneath, new ProTipSegment_Text(width, _locFile.Format("Tip_BaseCooling", "Base cooling: {0}", coolingText)));
	}

	protected void AttachmentToolTip(ProTip tip, int width)
	{
		string carbText = "";
		if (Carbs.Count > 0)
		{
			// Adds a plural suffix for more than one attachment; the whole line is skipped when
			// there are none.
			string carbPlural = ((Carbs.Count > 1) ? "s" : "");
			carbText = _locFile.Format("Tip_Carburettor", "<<{0}>> carburettor{1}", Carbs.Count, carbPlural);
		}
		string injectorText = "";
		if (Injectors.Count > 0)
		{
			string injectorPlural = ((Injectors.Count > 1) ? "s" : "");
			injectorText = _locFile.Format("Tip_Injector", "<<{0}>> injector{1}", Injectors.Count, injectorPlural);
		}
		string attachmentText = "";
		if (carbText.Length != 0 && injectorText.Length != 0)
		{
			attachmentText = carbText + ", " + injectorText;
		}
		else if (carbText.Length != 0 || injectorText.Length != 0)
		{
			attachmentText = carbText + injectorText;
		}
		if (attachmentText.Length != 0)
		{
			tip.Add(Position.Beneath, new ProTipSegment_Text(width, attachmentText));
		}
	}
}
