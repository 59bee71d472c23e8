/// <summary>
/// Indexed list of I_Targetable targets, sized by TargetCount.
/// </summary>
public interface I_WeaponSystem_TestUnit
{
	int TargetCount { get; }

	I_Targetable GetTarget(int index);
}
