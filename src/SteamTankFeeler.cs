
/// <summary>
/// Feeler for steam tank networks with no data beyond the base feeler.
/// </summary>
public class SteamTankFeeler : GenericFeeler<SteamTankNode>
{
	public SteamTankFeeler(SteamTankNode node) : base(node)
	{
	}
}
