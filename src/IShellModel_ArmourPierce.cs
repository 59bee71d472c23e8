/// <summary>
/// Armour piercing at the default velocity or at a given one, plus its modifier.
/// </summary>
public interface IShellModel_ArmourPierce
{
	float GetArmourPiercing();

	float GetArmourPiercing(float velocity);

	float ArmourPiercingModifier { get; }
}
