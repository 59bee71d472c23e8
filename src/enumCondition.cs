/// <summary>
/// Two condition kinds: partialCondition at 0 and finalCondition at 1.
/// </summary>
public enum enumCondition
{
	partialCondition,
	finalCondition
}
