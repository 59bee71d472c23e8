/*
 * Per-node cannon stats. Components add to counters and multipliers after ResetBeforeReAdd, and
 * DeriveStats turns them into diameter, inaccuracy, muzzle velocity, barrel speed and packing
 * times. GetStatsOfShell then turns a packing time into one shell's damage, health and cost.
 * DeriveStats must run first, because both getters use the values it stores.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.PlayerProfiles;
using UnityEngine;

public class RailwayGunStats
{
	public float BaseCapacity;

	public float MaxCapacity;

	public float MaxPackTime;

	public float MaxTotalTime;

	private GameConfigAttribute _weaponSpeedFactor;

	private float _muzzleVelocity;

	public void ResetBeforeReAdd()
	{
		BarrelMass = 0f;
		MotorBarrels = 0;
		ElevationBarrels = 0;
		BarrelRecoilMultiplier = 1f;
		BarrelSpeedMultiplier = 0.1f;
		BarrelInaccuracyMultiplier = 1f;
		EffectiveBarrelLength = 0f;
		BarrelMoveSpeed = 1f;
		GaugeIncreasers = 0;
		Compactors = 0;
		TotalPerSec = 0;
		HardPerSec = 0;
		ExpPerSec = 0;
		EmpPerSec = 0;
		FragPerSec = 0;
		FlashEffect = 1f;
	}

	public float BarrelMass { get; set; }

	public int MotorBarrels { get; set; }

	public int ElevationBarrels { get; set; }

	public float BarrelRecoilMultiplier { get; set; }

	public float BarrelSpeedMultiplier { get; set; }

	public float BarrelInaccuracyMultiplier { get; set; }

	public float EffectiveBarrelLength { get; set; }

	public float BarrelMoveSpeed { get; set; }

	public int Compactors { get; set; }

	public int TotalPerSec { get; set; }

	public int HardPerSec { get; set; }

	public int ExpPerSec { get; set; }

	public int FragPerSec { get; set; }

	public int EmpPerSec { get; set; }

	public int GaugeIncreasers { get; set; }

	public float ShellDiameter { get; set; }

	public float BarrelDiameter => ShellDiameter + 0.4f;

	private CramNode Node { get; }

	public CramData CramData { get; set; }

	public float GetMuzzleVelocity()
	{
		float muzzleVelocity = _muzzleVelocity * _weaponSpeedFactor.Value;
		// Unless the cap is flagged as max, the scaled speed is capped. For example, 500 against a
		// cap of 300 gives 300.
		if (!(bool)CramData.MaxMuzzleVelocity.IsMax)
		{
			return Mathf.Min(muzzleVelocity, CramData.MaxMuzzleVelocity);
		}
		return muzzleVelocity;
	}

	public float GetMuzzleVelocityUnscaled()
	{
		return _muzzleVelocity;
	}

	public float PrepareTime { get; private set; }

	public float Inaccuracy { get; private set; }

	public float FlashEffect = 1f;

	public RailwayGunStats(CramNode node)
	{
		Node = node;
		PrepareTime = 1f;
		Inaccuracy = 1f;
		// _muzzleVelocity stays 0 until DeriveStats runs.
		ResetBeforeReAdd();
		_weaponSpeedFactor = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<CramSpeedFactorAttribute>();
	}

	public void DeriveStats(bool bombChuteAttached)
	{
		// The smallest of three limits wins. For example, two increasers give MinGauge + 2 ×
		// GaugeIncrement, unless MaxGauge or the desired gauge is lower.
		ShellDiameter = Mathf.Min(CramConstants.MinGauge + (float)GaugeIncreasers * CramConstants.GaugeIncrement, CramConstants.MaxGauge, Node.GoverningBlock.CramData.DesiredGauge.Us);
		if (!bombChuteAttached)
		{
			Inaccuracy = CramConstants.Inaccuracy(ShellDiameter, EffectiveBarrelLength);
			_muzzleVelocity = CramConstants.BaseVelocity * BarrelSpeedMultiplier;
		}
		else
		{
			// With a bomb chute the shot has no inaccuracy and a fixed unscaled speed of 40.
			Inaccuracy = 0f;
			_muzzleVelocity = 40f;
		}
		// Each motor barrel adds 2 to the numerator. For example, one motor barrel with BarrelMass
		// 3 gives 3/3 = 1.
		float barrelSpeedFactor = (float)(1 + 2 * MotorBarrels) / BarrelMass;
		// Speed falls with the square root of diameter, so a diameter four times larger halves it.
		BarrelMoveSpeed = CramConstants.BaseBarrelSpeed * barrelSpeedFactor / Mathf.Sqrt(ShellDiameter);
		PrepareTime = Interp.TwoPoints(CramConstants.MinGauge, CramConstants.MaxGauge, CramConstants.MinGaugePackDelay, CramConstants.MaxGaugePackDelay, ShellDiameter);
		BaseCapacity = Interp.TwoPoints(CramConstants.MinGauge, CramConstants.MaxGauge, CramConstants.MinGaugeBaseCapacity, CramConstants.MaxGaugeBaseCapacity, ShellDiameter);
		MaxCapacity = BaseCapacity * (1f + CramConstants.BoxCapacityFactor * (float)Compactors);
		// Zero throughput gives zero pack time instead of a division. For example, capacity 40 at
		// 8 per second gives 5 seconds.
		MaxPackTime = ((TotalPerSec == 0) ? 0f : (MaxCapacity / (float)TotalPerSec));
		MaxTotalTime = PrepareTime + MaxPackTime;
	}

	public RailwayGunShellStats GetStatsOfShell(float packingTime)
	{
		// The time is clamped first, so packing past MaxPackTime adds nothing to any value below.
		packingTime = Mathf.Min(packingTime, MaxPackTime);
		float ammoCost = CramConstants.AmmoPerPayload * packingTime * (float)TotalPerSec;
		float health = packingTime * (CramConstants.HealthPerPayload * (float)(ExpPerSec + FragPerSec + EmpPerSec) + CramConstants.HardenerHealthPerPayload * (float)HardPerSec);
		float explosiveDamage = CramConstants.ShellPowerPerPayload * (float)ExpPerSec * packingTime * 120f;
		float fragDamage = CramConstants.ShellPowerPerPayload * (float)FragPerSec * packingTime * 3000f;
		float empDamage = CramConstants.ShellPowerPerPayload * (float)EmpPerSec * packingTime * 75f;
		// The count is taken from total fragment damage, before that damage is split per fragment
		// further down.
		int fragmentCount = PayloadDerivedValues.GetFragmentCount(fragDamage);
		float kineticDamage = packingTime * (CramConstants.KineticPerPayload * (float)(ExpPerSec + FragPerSec + EmpPerSec) + CramConstants.HardenerKineticPerPayload * (float)HardPerSec);
		// Piercing follows the hardener share of throughput. For example, 1 of 4 per second gives
		// a quarter of KineticMaxAp; with no hardener it is 0.1.
		float armourPiercing = ((HardPerSec == 0) ? 0.1f : (CramConstants.KineticMaxAp * (float)HardPerSec / (float)TotalPerSec));
		explosiveDamage = PayloadDerivedValues.GetScaledExplosionDamage(explosiveDamage);
		// Zero fragments gives zero per-fragment damage instead of a division.
		fragDamage = ((fragmentCount > 0) ? (fragDamage / (float)fragmentCount) : 0f);
		if (Node.FusingBox != null)
		{
			health *= Node.FusingBox.FusingData.FuseHealthFactor;
		}
		float fragAngle = Node.GoverningBlock.CramData.FragAngle.Us;
		return new RailwayGunShellStats
		{
			TotalPayload = (float)TotalPerSec * packingTime,
			AmmoCost = ammoCost,
			Health = health,
			KineticDamage = kineticDamage,
			ArmourPiercing = armourPiercing,
			ExplosiveDamage = explosiveDamage,
			ExplosiveRadius = PayloadDerivedValues.GetExplosionRadius(explosiveDamage),
			FragCount = fragmentCount,
			FragDamage = fragDamage,
			FragAngle = fragAngle,
			EmpDamage = empDamage
		};
	}
}
