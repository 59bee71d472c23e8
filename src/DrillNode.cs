/*
 * Models a drill assembly's spin. Between PriorToSendingOutFeelers and AfterSendingOutFeelers the
 * part counts are rebuilt, then turned into mass, top speed and acceleration. In each power cycle,
 * Allow sets the request level from the on/off state, IdealUsage prices the next spin gain, and
 * Apply adds that gain scaled by the power actually supplied. Spin speed then drives damage,
 * armour piercing, armour class and the rotation of the moving parts.
 */
using SeltaVel.Blocks.Drills;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class DrillNode : GovernedNode<Drill>
{
	public static ILocFile _locFile;

	public IPowerRequestRecurring PowerUse;

	public int PowerInputs = 0;

	public int TorqueAmplifiers = 0;

	public int Extensions = 0;

	public int SmallDrillBits = 0;

	public int LargeDrillBits = 0;

	private float _drillMass = 0f;

	private float _maximumSpinSpeed = 0f;

	private float _spinIncreaseRatePerSecond = 0f;

	/// <summary>
	/// Power cost per unit of spin gained per unit of drill mass.
	/// </summary>
	private float _spinIncreaseToPower = 100f;

	private float _currentSpinSpeed = 0f;

	/// <summary>
	/// Damage dealt per unit of spin speed.
	/// </summary>
	private float _spinSpeedToDamage = 24f;

	public ISimpleSafeCollection<DrillMoving> MovingParts { get; private set; } = new SimpleSafeCollection<DrillMoving>(40, true);

	public PowerUserData PriorityData { get; set; } = new PowerUserData(34852u);

	public DrillNode(AllConstruct construct, Drill b)
		: base(construct, 10000, b)
	{
		// No fixed per-step draw; demand comes only from the three callbacks, and IdealUsage sizes
		// it each cycle.
		PowerUse = new PowerRequestRecurring(this, PowerRequestType.Drill, PriorityData.Get, PriorityData.Set)
		{
			PowerUsePerFixedStep = 0f,
			fnSetRequestLevel = Allow,
			fnCalculateIdealPowerUse = IdealUsage,
			fnUseAllocatedPower = Apply
		};
		// Both registrations here must be undone in OnNodeDestroy, or the power system and
		// scheduler keep calling a destroyed node.
		MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(PowerUse);
		((ISchedulerRestricted)MainConstruct.Scheduler).RegisterForLateUpdate(AnimateDrill);
	}

	protected override void OnNodeDestroy()
	{
		MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(PowerUse);
		((ISchedulerRestricted)MainConstruct.Scheduler).UnregisterForLateUpdate(AnimateDrill);
	}

	public override void PriorToSendingOutFeelers()
	{
		// The counts are zeroed so the stats that AfterSendingOutFeelers derives reflect only the
		// current pass.
		PowerInputs = 0;
		TorqueAmplifiers = 0;
		Extensions = 0;
		SmallDrillBits = 0;
		LargeDrillBits = 0;
		MovingParts.Clear();
	}

	public override void AfterSendingOutFeelers()
	{
		MovingParts.Done();
		// Mass starts at 0.5, so the divisions below never divide by zero. For example, 2
		// extensions and 1 small bit give a mass of 2.5; 5 torque amplifiers then give a top speed
		// of 250/2.5 = 100, and 3 power inputs give an acceleration of 60/2.5 = 24 per second.
		_drillMass = 0.5f + (float)Extensions * 0.5f + (float)SmallDrillBits * 1f + (float)LargeDrillBits * 4f;
		_maximumSpinSpeed = TorqueAmplifiers * 50f / _drillMass;
		_spinIncreaseRatePerSecond = PowerInputs * 20 / _drillMass;
	}

	public float GetArmourClassChange()
	{
		// Spin 150 gives 15; the bonus is capped at 20, which is reached at spin 200.
		return Mathf.Min(20f, _currentSpinSpeed / 10f);
	}

	public void SlowDrillNoPower()
	{
		if (_currentSpinSpeed > 0.1f)
		{
			// Decays the speed over the frame's delta time; below 0.1 it snaps to zero so it never
			// lingers near zero.
			_currentSpinSpeed = Attenuation.AttenuateBasedOnTime(_currentSpinSpeed, 2f, GameTimer.Instance.DeltaTimeCache);
		}
		else
		{
			_currentSpinSpeed = 0f;
		}
	}

	[MainThread("Animates the drill- so called from main thread callback")]
	public void AnimateDrill()
	{
		// Rotation per frame scales with spin speed, so a stopped drill leaves its parts still.
		float amount = _currentSpinSpeed * GameTimer.Instance.DeltaTimeCache;
		for (int i = 0; i < MovingParts.Count; i++)
		{
			MovingParts[i].Rotate(amount);
		}
	}

	public Vector2 GetDamageAndAp(int size)
	{
		// Spin 100 gives 2400 damage and 5 armour piercing, or 10 when size is 0.
		float damage = TotalDamageCalc();
		float armourPiercing = _currentSpinSpeed / 20f;
		if (size == 0)
		{
			armourPiercing *= 2f;
		}
		return new Vector2(damage, armourPiercing);
	}

	private float TotalDamageCalc()
	{
		return _currentSpinSpeed * _spinSpeedToDamage;
	}

	public void DamageAbsorbed(float damageAbsorbed)
	{
		// The absorbed share is clamped to 0..1, so spin loses at most 5% per call; absorbing 1200
		// of 2400 damage multiplies spin by 0.975.
		float fraction = damageAbsorbed / TotalDamageCalc();
		fraction = Mathf.Clamp01(fraction);
		_currentSpinSpeed = (1f - fraction * 0.05f) * _currentSpinSpeed;
	}

	public void Allow(IPowerRequestRecurring request)
	{
		if (GoverningBlock.OnOffData.On)
		{
			request.InitialRequestLevel = 1f;
		}
		else
		{
			// When switched off, the drill asks for no power and coasts down instead.
			request.InitialRequestLevel = 0f;
			SlowDrillNoPower();
		}
	}

	public void IdealUsage(IPowerRequestRecurring request)
	{
		float spinDeficit = Mathf.Max(0f, _maximumSpinSpeed - _currentSpinSpeed);
		// The gain is capped by the headroom to top speed. With top speed 100, current 90,
		// acceleration 24 and DeltaTime 0.5, the gain is 10, costing 10 × 100 × 2.5 = 2500 power
		// at mass 2.5.
		float spinIncrease = Mathf.Min(spinDeficit, _spinIncreaseRatePerSecond * request.DeltaTime);
		float powerNeeded = spinIncrease * _spinIncreaseToPower * _drillMass;
		// Both values are multiplied by the request level that Allow set, so an off drill asks for
		// nothing and gains nothing.
		request.IdealPower = powerNeeded * request.InitialRequestLevel;
		request.IdealCalculationValue = spinIncrease * request.InitialRequestLevel;
	}

	public void Apply(IPowerRequestRecurring request)
	{
		// The clamp pulls spin back to a top speed that a rebuild may have lowered, before adding
		// the powered share of the planned gain.
		_currentSpinSpeed = Mathf.Min(_currentSpinSpeed, _maximumSpinSpeed);
		_currentSpinSpeed += request.IdealCalculationValue * request.FractionOfPowerRequestedThatWasProvided;
		request.PowerUsed = request.PowerAllocated;
	}

	public void AppendTip(ProTip tip)
	{
		ProTipSegment_LinesOfText lines = new ProTipSegment_LinesOfText(700);
		// Lists spin, part counts, the armour class bonus and the on/off state.
		lines.AddExtraLine(_locFile.Get("Tip_DrillStats", "Drill stats:"));
		lines.AddExtraLine(_locFile.Format("Tip_SpinSpeed", "Spin speed {0} of {1}.", Rounding.R0(_currentSpinSpeed), Rounding.R0(_maximumSpinSpeed)));
		lines.AddExtraLine(_locFile.Format("Tip_HasPowerInputs", "Has {0} power inputs and {1} torque amplifiers.", PowerInputs, TorqueAmplifiers));
		lines.AddExtraLine(_locFile.Format("Tip_HasSmallDrills", "Has {0} small drills, {1} large drills and {2} extensions.", SmallDrillBits, LargeDrillBits, Extensions));
		lines.AddExtraLine(_locFile.Format("Tip_DrillBitArmourClass", "Drill bit/extension armour class improved by {0} due to spin speed.", Rounding.R1(GetArmourClassChange())));
		if (GoverningBlock.OnOffData.On)
		{
			lines.AddExtraLine(_locFile.Get("Tip_PressQToTurnOff", "<<Turned ON.>> Press <<Q>> to turn OFF."));
		}
		else
		{
			lines.AddExtraLine(_locFile.Get("Tip_PressQToTurnOn", "<!Turned OFF.!> Press <<Q>> to turn ON."));
		}
		tip.Add(Position.PostMain, lines);
	}

	static DrillNode()
	{
		_locFile = Loc.GetFile("Drills_Node");
	}
}
