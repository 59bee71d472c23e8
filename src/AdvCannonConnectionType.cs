/// <summary>
/// Connection type indices of the advanced cannon parts that share an index with other parts
/// (the indices follow AdvCannonConnectionTypes).
/// </summary>
public static class AdvCannonConnectionType
{
	/// <summary>
	/// Coolers and gauge increasers: they connect to each other through their front and back faces.
	/// </summary>
	public const int SpecialLeft = (int)AdvCannonConnectionTypes.GaugeIncreasers;

	/// <summary>
	/// Single parts of their own kind, such as the laser targeter and the target predictor.
	/// </summary>
	public const int ClassSpecificBlock = (int)AdvCannonConnectionTypes.Other;
}
