/// <summary>
/// Kinetic damage at the default velocity or at a given one, with its modifier and a melee flag.
/// </summary>
public interface IShellModel_KineticDamage
{
	float GetKineticDamage();

	float GetKineticDamage(float velocity);

	bool ApplyAsMeleeDamage();

	float KineticDamageModifier { get; }
}
