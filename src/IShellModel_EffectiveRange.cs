/// <summary>
/// Gives effective range as a time, through GetEffectiveTime.
/// </summary>
public interface IShellModel_EffectiveRange
{
	float GetEffectiveTime();
}
