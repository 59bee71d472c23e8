/*
 * Manages governed sets of steam turbine nodes for a construct. It supplies the factory methods
 * that create each node from a construct and generator and each feeler from a node, and it hooks a
 * refresh function to a change listener at construction.
 */
using SeltaVel.Core.Logger;

using SeltaVel.Blocks.SteamEngines;
using SeltaVel.Ui.Displayer.Types;

public class SteamTurbineNodeSet : GovernedSetManager<SteamTurbineNode, SteamTurbineFeeler, SteamTurbineConnectedTypeInfo, SteamTurbineGenerator>
{
    public SteamTurbineNodeSet(MainConstruct construct)
      : base(construct)
    {
        HookUpRefreshFunctionToAChangeListener(-1);
    }

    public override SteamTurbineFeeler MakeFeeler(SteamTurbineNode node)
    {
        return new SteamTurbineFeeler(node);
    }

    public override SteamTurbineNode MakeNode(AllConstruct construct, SteamTurbineGenerator generator)
    {
        return new SteamTurbineNode(construct, generator);
    }
}
