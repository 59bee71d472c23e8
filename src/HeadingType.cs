/// <summary>
/// Heading styles: Abbreviated is 0 and the default, Full is 1, LeaderboardOnly is 2.
/// </summary>
public enum HeadingType
{
	Abbreviated,
	Full,
	LeaderboardOnly
}
