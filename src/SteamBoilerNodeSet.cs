/// <summary>
/// Set manager that makes feelers and nodes for boiler controllers; its constructor hooks its
/// refresh function to a change listener, passing -1.
/// </summary>
public class SteamBoilerNodeSet : GovernedSetManager<SteamBoilerNode, SteamBoilerFeeler, SteamBoilerConnectedTypeInfo, SteamBoilerController>
{
    public SteamBoilerNodeSet(MainConstruct C) : base(C) { HookUpRefreshFunctionToAChangeListener(-1); }

    public override SteamBoilerFeeler MakeFeeler(SteamBoilerNode node) => new SteamBoilerFeeler(node);

    public override SteamBoilerNode MakeNode(AllConstruct construct, SteamBoilerController boiler) => new SteamBoilerNode(construct, boiler);
}
