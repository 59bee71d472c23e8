/*
 * Feeler for steam crank networks that remembers the last crank it passed.
 */
using SeltaVel.Blocks.SteamEngines;

public class SteamCrankFeeler : GenericFeeler<SteamCrankNode>
{
	public SteamCrankFeeler(SteamCrankNode node) : base(node)
	{
	}

	public SteamCrankCrank LastCrank;
}
