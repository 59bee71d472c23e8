
/// <summary>
/// Feeler for steam boiler networks with no data beyond the base feeler.
/// </summary>
public class SteamBoilerFeeler : GenericFeeler<SteamBoilerNode>
{
	public SteamBoilerFeeler(SteamBoilerNode node) : base(node)
	{
	}
}
