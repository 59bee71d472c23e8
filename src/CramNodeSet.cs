/// <summary>
/// Manages CRAM nodes and creates their feelers. It refreshes through a change listener that it
/// registers when constructed.
/// </summary>
public class CramNodeSet : GovernedSetManager<CramNode, CramFeeler, CramConnectedTypeInfo, CannonFiringPiece>
{
    public CramNodeSet(MainConstruct C) : base(C)
    {
        HookUpRefreshFunctionToAChangeListener(new System.Guid("3105bc4e-ed1a-414e-b72e-89157d4e22a1"), 1f);
    }

    public override CramFeeler MakeFeeler(CramNode node)
    {
        return new CramFeeler(node);
    }

    public override CramNode MakeNode(AllConstruct C, CannonFiringPiece B)
    {
        return new CramNode(C, B);
    }
}
