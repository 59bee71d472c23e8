/*
 * A packer variant that keeps inherited stats and tooltips but does no mesh rotation or side
 * probing.
 */
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Core.Recursion;

public class CannonAutoLoaderManualPlacement : CannonAutoLoader
{
    public override void FeelerFlowDown(CramFeeler feeler) {
    }

    protected override void OptionalFeelerSpread(IStack<ICall<CramNode, CramFeeler, CramConnectedTypeInfo>> stack, CramFeeler feeler) {
    }
}
