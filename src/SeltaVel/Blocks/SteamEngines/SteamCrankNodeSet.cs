/*
 * Creates the crank nodes and crank feelers that the generic governed-set manager uses to group a
 * construct's steam crank blocks into assemblies.
 */
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.SteamEngines
{
	public class SteamCrankNodeSet : GovernedSetManager<SteamCrankNode, SteamCrankFeeler, SteamCrankConnectedTypeInfo, ISteamCrankGovernor>
	{
		public SteamCrankNodeSet(MainConstruct C) : base(C)
		{
			HookUpRefreshFunctionToAChangeListener(-1);
		}

		public override SteamCrankFeeler MakeFeeler(SteamCrankNode node)
		{
			return new SteamCrankFeeler(node);
		}

		public override SteamCrankNode MakeNode(AllConstruct C, ISteamCrankGovernor B)
		{
			return new SteamCrankNode(C, B);
		}
	}
}
