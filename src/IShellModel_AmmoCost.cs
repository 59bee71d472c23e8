/// <summary>
/// Gives a shell's ammo cost and its material cost as separate figures.
/// </summary>
public interface IShellModel_AmmoCost
{
	float GetAmmoCost();

	float GetMaterialCost();
}
