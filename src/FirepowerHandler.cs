/*
 * Converts raw damage figures into a unitless firepower score by dividing by a per-type baseline.
 * Types that use armour piercing multiply damage by AP first.
 */
using SeltaVel.Core.Help;

public class FirepowerHandler
{
	public const float ExplosiveBaseline = 120f;

	public const float EmpBaseline = 75f;

	public const float FragBaseline = 3000f;

	public const float ThumpBaseline = 4000f;

	public const float LaserBaseline = 10000f;

	public const float ThumpToKineticPenalty = 1.6f;

	/// <summary>
	/// The scaled damage is reverted first, so the 120 baseline applies to the unscaled value.
	/// </summary>
	public static float GetExplosivePowerFromScaledDamage(float scaledExplosiveDamage)
	{
		return PayloadDerivedValues.GetRevertedExplosionDamage(scaledExplosiveDamage) / FirepowerHandler.ExplosiveBaseline;
	}

	public static float GetFragPower(float totalDamage)
	{
		return totalDamage / FirepowerHandler.FragBaseline;
	}

	public static float GetEmpPower(float empDamage)
	{
		return empDamage / FirepowerHandler.EmpBaseline;
	}

	public static float GetThumpPower(float thumpDamage, float thumpAp)
	{
		return thumpDamage * thumpAp / FirepowerHandler.ThumpBaseline;
	}

	/// <summary>
	/// Uses the thump formula, then divides by 1.6. Damage 400 with AP 20 gives 400*20/4000 = 2,
	/// and 2/1.6 = 1.25.
	/// </summary>
	public static float GetKineticPower(float kineticDamage, float kineticAp)
	{
		return FirepowerHandler.GetThumpPower(kineticDamage, kineticAp) / FirepowerHandler.ThumpToKineticPenalty;
	}

	public static float GetLaserPower(float laserDamage, float laserAp)
	{
		return laserDamage * laserAp / FirepowerHandler.LaserBaseline;
	}

	/// <summary>
	/// Scores exactly like thump, with no penalty.
	/// </summary>
	public static float GetParticlePower(float particleDamage, float particleAp)
	{
		return FirepowerHandler.GetThumpPower(particleDamage, particleAp);
	}
}
