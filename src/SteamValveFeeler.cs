
/// <summary>
/// Feeler for steam valve networks that keeps a count of valves seen.
/// </summary>
public class SteamValveFeeler : GenericFeeler<SteamValveNode>
{
	public SteamValveFeeler(SteamValveNode node) : base(node)
	{
	}

	public int ValvesSeen;
}
