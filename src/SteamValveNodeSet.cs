/// <summary>
/// Makes valve feelers and headless valve nodes for its set manager, hooking refresh to a change
/// listener with -1.
/// </summary>
public class SteamValveNodeSet : HeadlessSetManager<SteamValveNode, SteamValveFeeler, SteamValveConnectedTypeInfo>
{
    public SteamValveNodeSet(MainConstruct C) : base(C) { HookUpRefreshFunctionToAChangeListener(-1); }

    public override SteamValveFeeler MakeFeeler(SteamValveNode node) => new SteamValveFeeler(node);

    public override SteamValveNode MakeNode(AllConstruct construct) => new SteamValveNode(construct);
}
