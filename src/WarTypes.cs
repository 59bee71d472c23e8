/// <summary>
/// Two war kinds: Expansion at 0 and TotalVictory at 1.
/// </summary>
public enum WarTypes
{
	Expansion,
	TotalVictory
}
