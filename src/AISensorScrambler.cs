/*
 * A block that spends power each fixed step to jam enemies: the share of its target power actually
 * granted becomes CurrentPower, which drives two separate falloff curves. One curve is pushed as
 * ECM interference into every enemy construct whenever power is used. The other is applied 20
 * times a second to nearby enemy missiles that carry remote guidance or a Lua receiver. _powerUse
 * is built in BlockStart and handed to the construct's power system in StateChanged, so the block
 * relies on BlockStart having run before it becomes available to the construct. The tooltip
 * previews the resulting strengths and jam chances at fixed distances.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class AISensorScrambler : Block
{
	public const float MIN_POWER = 0f;

	public const float MAX_POWER = 20000f;

	public const float INIT_POWER = 1000f;

	public static ILocFile _locFile;

	private PowerRequestRecurring _powerUse;

	public SensorScramblerData Data { get; set; } = new SensorScramblerData(1u);


	public PowerUserData PriorityData { get; set; } = new PowerUserData(34852u);


	public float CurrentPower { get; private set; }

	/// <summary>
	/// Radius grows with the fourth root of power: 1000 gives 100 * 5.62 ≈ 562 m, the 20000 maximum
	/// gives about 1189 m, and 0 gives 0.
	/// </summary>
	public float Radius => 100f * Mathf.Pow(CurrentPower, 0.25f);

	static AISensorScrambler()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("AI_SensorScrambler");
	}

	public override void BlockStart()
	{
		base.BlockStart();
		// Starting at the full target gives Radius and the tooltip a value before the first power
		// allocation arrives.
		CurrentPower = Data.TargetPower;
		// The request asks for TargetPower each fixed step; fnSetRequestLevel refreshes that
		// amount, and fnUseAllocatedPower receives the fraction that was granted.
		_powerUse = new PowerRequestRecurring(this, PowerRequestType.Jammer, PriorityData.Get, PriorityData.Set)
		{
			fnSetRequestLevel = RequestLevel,
			PowerUsePerFixedStep = Data.TargetPower,
			fnUseAllocatedPower = UsePower
		};
	}

	private void RequestLevel(IPowerRequestRecurring obj)
	{
		obj.InitialRequestLevel = 1f;
		// Re-reading TargetPower here lets slider changes reach the request without rebuilding it.
		_powerUse.PowerUsePerFixedStep = Data.TargetPower;
	}

	public float StrengthAtDistance(float distance)
	{
		// Hyperbolic falloff with no cutoff distance: at 1000 power, 500 m gives 667, 1000 m gives
		// 500 and 5000 m about 167.
		return 1000f * CurrentPower / (1000f + distance);
	}

	public float MissileStrengthAtDistance(float distance)
	{
		float radius = Radius;
		// Returning early keeps the falloff below from dividing by a zero radius.
		if (radius == 0f || CurrentPower == 0f)
		{
			return 0f;
		}
		// The result lies in 0..1, the power fraction times a linear falloff that reaches zero at
		// the radius; at 1000 power and 300 m this is 0.05 * (262 / 562) ≈ 0.023.
		float powerFraction = CurrentPower / MAX_POWER;
		float falloff = Mathf.Max(0f, radius - distance) / radius;
		return powerFraction * falloff;
	}

	protected void UsePower(IPowerRequestRecurring request)
	{
		// Partial supply scales power down proportionally, so half supplied at a target of 1000
		// gives 500, which also shrinks Radius for the missile pass.
		CurrentPower = Data.TargetPower * request.FractionOfPowerUsePerFixedStepThatWasProvided;
		ScrambleEnemies();
	}

	protected void ScrambleEnemies()
	{
		// Every construct on another team is affected on each power use, whatever its range, with
		// strength falling off by distance.
		foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
		{
			if (constructable.GetTeam() != GetTeam())
			{
				float strength = StrengthAtDistance(Vector3.Distance(GameWorldPosition, constructable.SafePosition));
				constructable.AddECMInterference(strength);
			}
		}
	}

	public void InterfereWithMissiles(ITimeStep _dt)
	{
		// The predicate accepts every missile in the radius; team filtering happens in the loop.
		List<Missile> allNearby = Objects.Instance.Missiles.GetAllNearby(GameWorldPosition, Radius, (Missile I) => true);
		foreach (Missile item in allNearby)
		{
			if (item.Team != GetTeam())
			{
				MissileRemoteGuidance remoteGuidance = item.Blueprint.RemoteGuidance;
				MissileLuaReceiver luaReceiver = item.Blueprint.LuaReceiver;
				// Missiles with neither receiver are skipped before any distance is computed.
				if (remoteGuidance != null || luaReceiver != null)
				{
					float strength = MissileStrengthAtDistance(Vector3.Distance(GameWorldPosition, item.Position));
					remoteGuidance?.AddInterference(strength);
					luaReceiver?.AddInterference(strength);
				}
			}
		}
	}

	public override void SetParameters1(Vector4 v)
	{
		// Only the w component of the parameter vector sets the target power.
		Data.TargetPower.Us = v.w;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		int tipWidth = 500;
		float powerFraction = CurrentPower / Data.TargetPower;
		tip.SetSpecial(UniqueTipType.DescribeComponent, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Sensor scrambler ECM"), _locFile.Get("SpecialDescription", "Interferes with enemy wireless connections to missiles and between vehicles")));
		tip.Add(Position.MiddleRight, new ProTipSegment_BarWithTextOnIt(tipWidth, _locFile.Format("Tip_TargetPowerUse", "Target power use: {0}, current power: {1}", Data.TargetPower, CurrentPower.R0()), powerFraction));
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_MissileRadius", "Radius of effect on missiles: {0}m", Radius.R0())));
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_MissileEffectStrength50", "Missile error at 50m:  {0}", MissileWirelessGuidanceComponent.ErrorForInterference(MissileStrengthAtDistance(50f)).R1())));
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_MissileEffectStrength300", "Missile error at 300m: {0}", MissileWirelessGuidanceComponent.ErrorForInterference(MissileStrengthAtDistance(300f)).R1())));
		// Jam chances come from JamChanceForStrength applied to the same hyperbolic strength that
		// ScrambleEnemies uses.
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_EffectStrength500", "Effect strength at 500m:   <<{0}>>, jamming chance <<{1}%>>", StrengthAtDistance(500f).R0(), (100f * JamChanceForStrength(StrengthAtDistance(500f))).R0())));
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_EffectStrength1000", "Effect strength at 1000m: <<{0}>>, jamming chance <<{1}%>>", StrengthAtDistance(1000f).R0(), (100f * JamChanceForStrength(StrengthAtDistance(1000f))).R0())));
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_EffectStrength2000", "Effect strength at 2000m: <<{0}>>, jamming chance <<{1}%>>", StrengthAtDistance(2000f).R0(), (100f * JamChanceForStrength(StrengthAtDistance(2000f))).R0())));
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Format("Tip_EffectStrength5000", "Effect strength at 5000m: <<{0}>>, jamming chance <<{1}%>>", StrengthAtDistance(5000f).R0(), (100f * JamChanceForStrength(StrengthAtDistance(5000f))).R0())));
		tip.Add(Position.MiddleRight, new ProTipSegment_Text(tipWidth, _locFile.Get("Tip_PressQToChange", "Press <b>Q</b> to change strength")));
	}

	public override void Secondary(Transform T)
	{
		new SignalJammerUi(this).ActivateGui(GuiActivateType.IntoFocus);
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_EnemyElectronics", "Interferes with enemy electronics"));
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			// All three registrations here are undone by the matching calls in the
			// lost-to-construct branch.
			MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(_powerUse);
			MainConstruct.iBlockTypeStorage.SensorScramblers.Add(this);
			MainConstruct.SchedulerRestricted.RegisterFor20PerSecond(InterfereWithMissiles);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(_powerUse);
			MainConstruct.iBlockTypeStorage.SensorScramblers.Remove(this);
			MainConstruct.SchedulerRestricted.UnregisterFor20PerSecond(InterfereWithMissiles);
		}
	}

	public static float JamChanceForStrength(float strength)
	{
		// Strength is capped at 20000 and normalised, then passed through a fourth root scaled by
		// 0.8, so the chance never exceeds 80%; a strength of 500 gives 0.8 * 0.025^0.25 ≈ 0.32,
		// or 32%.
		strength = Mathf.Min(strength, 20000f);
		strength /= 20000f;
		return 0.8f * Mathf.Pow(strength, 0.25f);
	}
}
