/// <summary>
/// Indexed access to test-unit targets as I_Targetable, with TestUnitCount alongside.
/// </summary>
public interface I_VutManager_TestUnitManager
{
	int TestUnitCount { get; }

	I_Targetable GetTarget(int index);
}
