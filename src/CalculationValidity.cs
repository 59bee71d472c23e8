/// <summary>
/// Three validity states; Valid is 0, so the default value is Valid.
/// </summary>
public enum CalculationValidity
{
	Valid,
	NotApplicable,
	OutOfDate
}
