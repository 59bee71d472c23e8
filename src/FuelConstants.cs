/*
 * Holds the tuning values for fuel engines, plus helper curves for cooling, heat penalty and
 * charger bonuses that are built from those values.
 */
using SeltaVel.Core.Help;
using UnityEngine;

public class FuelConstants
{
	public static float BaseFuelToPower
	{
		get
		{
			return 50f;
		}
	}

	public static float CylinderFuelPerSec
	{
		get
		{
			return 0.3f;
		}
	}

	public static float CarbFuelPerSec
	{
		get
		{
			return 2.5f;
		}
	}

	public static float InjectorFuelPerSec
	{
		get
		{
			return 8f;
		}
	}

	public static float ExhaustGasPerFuel
	{
		get
		{
			return 1f;
		}
	}

	public static float ExhaustParticleFactor
	{
		get
		{
			return 0.4f;
		}
	}

	public static float HeatPerFuel
	{
		get
		{
			return 2f;
		}
	}

	public static float OverheatAtFraction
	{
		get
		{
			return 0.95f;
		}
	}

	public static float FixedAtHeatFraction
	{
		get
		{
			return 0.2f;
		}
	}

	public static float BlockedExhaustFactor
	{
		get
		{
			return 0.5f;
		}
	}

	public static float MaxHeatPenalty
	{
		get
		{
			return 0.5f;
		}
	}

	public static float CoolingRange
	{
		get
		{
			return 8f;
		}
	}

	public static float BaseCooling
	{
		get
		{
			return 0.1f;
		}
	}

	public static float CoolingPerRadiator
	{
		get
		{
			return 3f;
		}
	}

	public static float CoolingPerExhaust
	{
		get
		{
			return 4f;
		}
	}

	public static float SuperChargerBonusMultiplier
	{
		get
		{
			return 0.4f;
		}
	}

	public static float TurboChargerBonusMultiplier
	{
		get
		{
			return 0.3f;
		}
	}

	public static float TurboChargerGasForMaxBonus
	{
		get
		{
			return 6f;
		}
	}

	/// <summary>
	/// Cooling grows with the square of the heat fraction: 0.5 gives 8 * 0.25 = 2.
	/// </summary>
	public static float CoolingFactorForHeatFraction(float heatFraction)
	{
		return FuelConstants.CoolingRange * Mathf.Pow(heatFraction, 2f);
	}

	/// <summary>
	/// Inverse of CoolingFactorForHeatFraction for non-negative input: a cooling factor of 2 gives
	/// sqrt(2 / 8) = 0.5.
	/// </summary>
	public static float HeatFractionForCoolingFactor(float coolingFactor)
	{
		return Mathf.Sqrt(coolingFactor / FuelConstants.CoolingRange);
	}

	public static float HeatPowerFactor(float heat)
	{
		// Heat is clamped to 0..1 first, so the power factor runs from 1 at no heat down to 0.5 at
		// full heat or above.
		return 1f - Clamping.Clamp01(heat) * FuelConstants.MaxHeatPenalty;
	}

	public static float TurboChargerBonusFactor(float gas)
	{
		// The bonus rises steeply at low gas and reaches its 0.3 cap at 6 gas; 0.75 gas gives
		// 0.125^0.35 ≈ 0.48, so about 0.145.
		return Mathf.Clamp01(Mathf.Pow(gas / FuelConstants.TurboChargerGasForMaxBonus, 0.35f)) * FuelConstants.TurboChargerBonusMultiplier;
	}

	public static float SuperChargerBonusFactor(float relativeRpm)
	{
		// The bonus fades linearly with rpm: 0.4 at zero relative rpm, 0.2 at 0.5, and none at 1
		// or above.
		return (1f - Clamping.Clamp01(relativeRpm)) * FuelConstants.SuperChargerBonusMultiplier;
	}

	public static float EnergyPerMaterial
	{
		get
		{
			return GameConstants.MaterialToFuelRatio * FuelConstants.BaseFuelToPower * GameConstants.PowerToEnergyRatio;
		}
	}
}
