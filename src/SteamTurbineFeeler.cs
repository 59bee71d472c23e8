
/// <summary>
/// Feeler for steam turbine networks with no data beyond the base feeler.
/// </summary>
public class SteamTurbineFeeler : GenericFeeler<SteamTurbineNode>
{
	public SteamTurbineFeeler(SteamTurbineNode node) : base(node)
	{
	}
}
