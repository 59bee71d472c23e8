/*
 * Holds the fixed tuning numbers of the laser system as static read-only properties. It also
 * provides GetAp, which turns frequency doubler and pump counts into an Ap value. The laser node
 * and the cavity line piece read these values on each use, and none of them changes while the
 * program runs.
 */
using UnityEngine;

public class LaserConstants
{
	public static float CombinerAccuracy
	{
		get
		{
			return 0.05f;
		}
	}

	public static float LamsNodeAccuracy
	{
		get
		{
			return 0.05f;
		}
	}

	public static float BaseCombinerAttenuation
	{
		get
		{
			return 0.02f;
		}
	}

	public static float LamsAttenuation
	{
		get
		{
			return 0.01f;
		}
	}

	public static float WaterAttenuationMultiplier
	{
		get
		{
			return 20f;
		}
	}

	public static float CombinerFieldOfFireMultiplier
	{
		get
		{
			return 1f;
		}
	}

	public static float SrCombinerFieldOfFire
	{
		get
		{
			return 15f;
		}
	}

	public static float SrCombinerAttenuation
	{
		get
		{
			return 0.001f;
		}
	}

	public static float SrCombinerMaxFocus
	{
		get
		{
			return 500f;
		}
	}

	public static float SrCombinerMinFocus
	{
		get
		{
			return 100f;
		}
	}

	public static float SrCombinerMaxFocusDamage
	{
		get
		{
			return 1.5f;
		}
	}

	public static float SrCombinerMinFocusDamage
	{
		get
		{
			return 4f;
		}
	}

	public static float SrCombinerMaxFocusAp
	{
		get
		{
			return 0.75f;
		}
	}

	public static float SrCombinerMinFocusAp
	{
		get
		{
			return 0.5f;
		}
	}

	public static float SrCombinerMaxFocusAcc
	{
		get
		{
			return 1f;
		}
	}

	public static float SrCombinerMinFocusAcc
	{
		get
		{
			return 2f;
		}
	}

	/// <summary>
	/// Cavity energy pumped per second for each cubic metre of pumping. LaserNode scales it by the
	/// frame time when it sizes and hands out charge.
	/// </summary>
	public static float EnergyPumpRatePerCubicMeter
	{
		get
		{
			return 24f;
		}
	}

	/// <summary>
	/// Power charged per unit of cavity energy. LaserNode multiplies the requested energy by this
	/// to form its power request.
	/// </summary>
	public static float PowerPerCavityEnergy
	{
		get
		{
			return 1.25f;
		}
	}

	public static float CavitySpawnPumpingSeconds
	{
		get
		{
			return 30f;
		}
	}

	public static float BaseCavitySize
	{
		get
		{
			return 250f;
		}
	}

	public static float PulsedBaseAp
	{
		get
		{
			return 40f;
		}
	}

	public static float PulsedApPerDoubler
	{
		get
		{
			return 100f;
		}
	}

	public static float ContinuousApMultiplier
	{
		get
		{
			return 1.5f;
		}
	}

	public static float PulsedDamagePerEnergy
	{
		get
		{
			return 1f;
		}
	}

	public static float ContinuousDamagePerEnergy
	{
		get
		{
			return 0.75f;
		}
	}

	public static float DispenserSmokePerMaterial
	{
		get
		{
			return 2500f;
		}
	}

	public static float BaseSmokeSpeedReduction
	{
		get
		{
			return 40f;
		}
	}

	public static float SmokeStrengthSpeedThreshold
	{
		get
		{
			return 20f;
		}
	}

	public static float APSSmokeAmount
	{
		get
		{
			return 1000f;
		}
	}

	public static float ShieldSmokeEquivalent
	{
		get
		{
			return 100f;
		}
	}

	public static float DetectionSmokeThreshold
	{
		get
		{
			return 400f;
		}
	}

	/// <summary>
	/// Each doubler adds 100, but the doubler term is divided by the pump count, floored at 1 so
	/// that zero pumps never divide by zero. Continuous beams get 1.5 times the result. Example: 3
	/// doublers and 2 pumps give 40 + 300 / 2 = 190, or 285 when continuous.
	/// </summary>
	public static float GetAp(int doublers, int pumps, bool isContinuous)
	{
		float ap = LaserConstants.PulsedBaseAp + (float)doublers * LaserConstants.PulsedApPerDoubler / Mathf.Max(1f, (float)pumps);
		return isContinuous ? (ap * LaserConstants.ContinuousApMultiplier) : ap;
	}

	public const float BaseCavityDischargeRate = 0.1f;
}
