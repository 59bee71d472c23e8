/// <summary>
/// Four repair outcomes, from NoRepairsNeeded at 0 through NotEnoughMaterial at 3.
/// </summary>
public enum RepairResult
{
	NoRepairsNeeded,
	OneBlock,
	ExtraDamageFixed,
	NotEnoughMaterial
}
