/*
 * Builds the node and feeler types for cannon networks. There is one node per firing piece, and
 * each feeler starts from that firing piece's own shell rack.
 */
using System;

public class AdvCannonNodeSet : GovernedSetManager<AdvCannonNode, AdvCannonFeeler, AdvCannonConnectedTypeInfo, AdvCannonFiringPiece>
{
    public AdvCannonNodeSet(MainConstruct C)
        : base(C)
    {
        HookUpRefreshFunctionToAChangeListener(new Guid("b6ce4a1d-c84b-48a8-ba12-259a97a336bc"), 0.2f);
    }

    public override AdvCannonNode MakeNode(AllConstruct C, AdvCannonFiringPiece B)
    {
        return new AdvCannonNode(C, B);
    }

    public override AdvCannonFeeler MakeFeeler(AdvCannonNode node)
    {
        // The starting last rack matches the rack that AdvCannonNode seeds into ShellRacks at the
        // start of each pass.
        return new AdvCannonFeeler(node)
        {
            lastShellRack = node.GoverningBlock.ShellRackModel
        };
    }
}
