using UnityEngine;

/// <summary>
/// Values derived from a payload's damage, shared by shells, missiles and the particle cannon.
/// The formulas follow the release notes kept in the game's change logs.
/// </summary>
public static class PayloadDerivedValues
{
	// Change log: "FINAL_HE_DAMAGE = 3000*((BASE_HE_DAMAGE/3000)^0.8)", later "exponent from 0.8 to 0.85".
	private const float ExplosionScalingBase = 3000f;

	private const float ExplosionScalingExponent = 0.85f;

	// Change log: "Flak radius multiplier down to 2.5 from 4".
	private const float FlakRadiusMultiplier = 2.5f;

	// Change log: "Underwater HE damage bonus down to 50%".
	private const float UnderwaterHeDamageFactor = 1.5f;

	// Placeholder chosen here: nothing in the tree fixes the HEAT metric's scale, only that it is
	// linear in the pen factor.
	private const float HeatPenMetricPerSqrtDamage = 0.5f;

	// Change log: "HESH base metric is now a raw frag damage, 80% of a frag warhead with 60°".
	private const float HeshSpallingFraction = 0.8f;

	// Placeholder chosen here: the share of the squash equivalent dealt as thump damage.
	private const float HeshThumpFraction = 0.2f;

	public static float GetScaledExplosionDamage(float damage)
	{
		return ExplosionScalingBase * Mathf.Pow(damage / ExplosionScalingBase, ExplosionScalingExponent);
	}

	public static float GetRevertedExplosionDamage(float scaledDamage)
	{
		return ExplosionScalingBase * Mathf.Pow(scaledDamage / ExplosionScalingBase, 1f / ExplosionScalingExponent);
	}

	// Change log: "RADIUS = DAMAGE^0.3".
	public static float GetExplosionRadius(float damage)
	{
		return Mathf.Pow(damage, 0.3f);
	}

	public static float GetFlakRadius(float damage)
	{
		return FlakRadiusMultiplier * GetExplosionRadius(damage);
	}

	// Change log: "FRAG_COUNT = TOTAL_DAMAGE^0.25, rounded down to the nearest integer".
	public static int GetFragmentCount(float totalDamage)
	{
		return Mathf.FloorToInt(Mathf.Pow(totalDamage, 0.25f));
	}

	public static float GetHeatPenMetric(float damage, float penFactor)
	{
		return HeatPenMetricPerSqrtDamage * Mathf.Sqrt(damage) * penFactor;
	}

	public static float GetHeshSpallingDamagePotential(float squashFragEquivalent)
	{
		return HeshSpallingFraction * squashFragEquivalent;
	}

	public static float GetHeshThumpDamage(float squashFragEquivalent)
	{
		return HeshThumpFraction * squashFragEquivalent;
	}

	// Change log: "KD_MULTIPLIER = MAX(2, (500/DIAMETER)^0.25)", the diameter in mm (shells keep it in metres).
	public static float GetKineticDamageFactor(float diameterMetres)
	{
		return Mathf.Max(2f, Mathf.Pow(0.5f / diameterMetres, 0.25f));
	}

	public static float GetUnderwaterHeDamageFactor(float altitude)
	{
		return (altitude < 0f) ? UnderwaterHeDamageFactor : 1f;
	}
}
