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

    /// <summary>
    /// A pipe pass clears its networks' endpoints; the boilers, pistons and turbines on them are added again by their
    /// own networks' feelers, so those relink after the pipes.
    /// </summary>
    protected override void AfterWeRecheckAllOurNodes()
    {
        C.NodeSetsRestricted.BoilerNodes.ManualTriggerRelink();
        C.NodeSetsRestricted.SteamCrankNodes.ManualTriggerRelink();
        C.NodeSetsRestricted.SteamTurbineNodes.ManualTriggerRelink();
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
