/// <summary>
/// Damage figures for a shell's charges: spalling, thump, high-energy frag with secondary-warhead
/// variants, explosion, the frag cone, EMP, shield disruption, smoke, flak and powder.
/// </summary>
public interface IShellModel_ExplosiveCharges
{
	float GetSpallingDamagePotential();

	float GetThumpDamage();

	float GetHighEnergyFragDamage();

	int GetHighEnergyParticulateCount();

	float GetHighEnergyPenetrationPerAc();

	float GetHighEnergyFragDamageFromSecondaryWarhead();

	int GetHighEnergyParticulateCountFromSecondaryWarhead();

	float GetHighEnergyPenetrationPerAcFromSecondaryWarhead();

	float GetExplosionDamage();

	float GetExplosionRadius();

	int GetFragCount();

	float GetFragDamage();

	float GetFragAngle();

	float GetFragOffset();

	float GetEmpDamage();

	float GetShieldDisruptionMultiplier();

	float GetSmokeAmount();

	float GetFlakExplosionDamage();

	float GetFlakExplosionRadius();

	float GetPowderExplosionDamage();

	/// <summary>
	/// The three equivalence properties express squash and shaped charges, primary and secondary,
	/// as frag equivalents.
	/// </summary>
	float SquashFragEquivalent { get; }

	float ShapedChargeFragEquivalent { get; }

	float ShapedChargeSecondaryFragEquivalent { get; }
}
