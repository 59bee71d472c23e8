using UnityEngine;

/// <summary>
/// Balancing numbers of the particle cannon. Values given by the release notes in the game's
/// change logs say so; the others are placeholders chosen here.
/// </summary>
public static class ParticleCannonConstants
{
	// Placeholder chosen here: the charge time slider's range and default. The change logs'
	// scatter lens gets "2/3/4 beams/arm at 10/20/30 seconds", so 30 seconds must be reachable.
	public const float MinReloadTime = 1f;

	public const float MaxReloadTime = 30f;

	public const float DefaultReloadTime = 10f;

	// Placeholder chosen here: energy drawn each second by each metre of pipe arm.
	public const float PipeEnergyPerSec = 10f;

	// Placeholder chosen here: damage share of an arm that ends in neither a terminator nor a port.
	public const float FaultyDamageFactor = 0.5f;

	// Placeholder chosen here: an input port lowers the arm's damage a little and halves its loss
	// of damage over range.
	public const float PortDamageFactor = 0.9f;

	public const float PortAttenuationFactor = 0.5f;

	// Change log: "PAC - Impact effective AP 10 > 15".
	public const float ImpactAp = 15f;

	// Placeholder chosen here: piercing shots go through armour far better than impact ones.
	public const float PiercingAp = 50f;

	// Placeholder chosen here: damage multiplier of the melee lens.
	public const float MeleeDamageFactor = 1f;

	// Placeholder chosen here: length in metres at which the melee beam does half damage.
	private const float MeleeHalfDamageBeamLength = 50f;

	/// <summary>
	/// Share of the damage left after the given range in metres; attenuation is the loss rate per
	/// kilometre (placeholder formula chosen here: exponential fall-off).
	/// </summary>
	public static float DamageAtRange(float attenuation, float range)
	{
		return Mathf.Exp(-attenuation * range / 1000f);
	}

	/// <summary>
	/// Damage done per unit of energy by each particle type. Change log: "Explosive shock base
	/// damage is 50% of impact/piercing"; the EMP value is a placeholder chosen here.
	/// </summary>
	public static float GetDamagePerEnergy(ParticleType particleType)
	{
		switch (particleType)
		{
		case ParticleType.Explosive:
			return 0.5f;
		default:
			return 1f;
		}
	}

	/// <summary>
	/// The longer the melee beam, the less damage it does: 1 at no length, 0.5 at
	/// MeleeHalfDamageBeamLength.
	/// </summary>
	public static float MeleeBeamLengthDamageFactor(float beamLength)
	{
		return MeleeHalfDamageBeamLength / (MeleeHalfDamageBeamLength + beamLength);
	}
}
