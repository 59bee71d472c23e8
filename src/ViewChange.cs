/// <summary>
/// Two view change values: FleetsToFlagshipsForcesToFleets at 0 and WipeOldCategory at 1.
/// </summary>
public enum ViewChange
{
	FleetsToFlagshipsForcesToFleets,
	WipeOldCategory
}
