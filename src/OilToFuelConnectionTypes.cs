/// <summary>
/// Single connection kind, CoreParts, which is 0 and so is also the default value.
/// </summary>
public enum OilToFuelConnectionTypes
{
	CoreParts
}
