
/// <summary>
/// Feeler for steam pipe networks with no data beyond the base feeler.
/// </summary>
public class SteamPipeFeeler : GenericFeeler<SteamPipeNode>
{
	public SteamPipeFeeler(SteamPipeNode node) : base(node)
	{
	}
}
