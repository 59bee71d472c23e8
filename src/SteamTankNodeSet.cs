/// <summary>
/// Creates the steam tank node and feeler types for a construct's headless set of steam tank nodes.
/// </summary>
public class SteamTankNodeSet : HeadlessSetManager<SteamTankNode, SteamTankFeeler, SteamTankConnectedTypeInfo>
{
	public SteamTankNodeSet(MainConstruct C)
		: base(C)
	{
	}

	public override SteamTankFeeler MakeFeeler(SteamTankNode node)
	{
		return new SteamTankFeeler(node);
	}

	public override SteamTankNode MakeNode(AllConstruct construct)
	{
		return new SteamTankNode(construct);
	}
}
