/// <summary>
/// Single connection kind, SmelterStacks, at 0 and so the default value.
/// </summary>
public enum SmelterConnectionTypes
{
	SmelterStacks
}
