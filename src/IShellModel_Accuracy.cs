/// <summary>
/// Gives the shell's inaccuracy modifier as a float.
/// </summary>
public interface IShellModel_Accuracy
{
	float GetInaccuracyModifier();
}
