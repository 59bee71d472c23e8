using SeltaVel.Core.Help;
using SeltaVel.Interfaces;

/// <summary>
/// Builds the nodes and feelers that make up steam pipe networks on a construct.
/// </summary>
public class SteamPipeNodeSet : HeadlessSetManager<SteamPipeNode, SteamPipeFeeler, SteamPipeConnectedTypeInfo>
{
    public SteamPipeNodeSet(MainConstruct C) : base(C)
    {
        HookUpRefreshFunctionToAChangeListener(-1);
    }

    public override SteamPipeFeeler MakeFeeler(SteamPipeNode node)
    {
        return new SteamPipeFeeler(node);
    }

    public override SteamPipeNode MakeNode(AllConstruct construct)
    {
        return new SteamPipeNode(construct);
    }
}
