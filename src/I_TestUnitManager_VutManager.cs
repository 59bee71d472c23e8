/// <summary>
/// Indexed access to two target lists, VUTs and constructables, each with its own count and each
/// returning I_Targetable.
/// </summary>
public interface I_TestUnitManager_VutManager
{
	int VutCount { get; }

	I_Targetable GetTarget(int index);

	int ConstructableCount { get; }

	I_Targetable GetConstructableTarget(int index);
}
