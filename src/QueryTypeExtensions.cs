/// <summary>
/// Returns true when value and flags share at least one set bit.
/// </summary>
public static class QueryTypeExtensions
{
	public static bool HasAFlagNoGarbage(this ValueQueryType value, ValueQueryType flags)
	{
		return (value & flags) != ValueQueryType.None;
	}
}
