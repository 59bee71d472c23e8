/// <summary>
/// Abstract base for block components of a jet node. UntagMainParts clears connection slots 7, 2,
/// 1, 0, 3 and 9 on feelers pointing sideways and leaves forward and backward feelers untouched.
/// Secondary passes the interaction to the node's governing block, but only once the component is
/// linked up.
/// </summary>
public abstract class JetComponent : BlockComponent<JetNode, JetFeeler, CustomJetConnectedTypeInfo>
{
    protected void UntagMainParts(IConnectionTypes feeler)
    {
        if (feeler.LocalOutDirection == SeltaVel.Core.Types.Vector3i.forward ||
            feeler.LocalOutDirection == SeltaVel.Core.Types.Vector3i.back)
        {
            return; //main parts
        }

        feeler.SetNoConnection(7);
        feeler.SetNoConnection(2);
        feeler.SetNoConnection(1);
        feeler.SetNoConnection(0);
        feeler.SetNoConnection(3);
        feeler.SetNoConnection(9);
    }

    public override void Secondary(UnityEngine.Transform T)
    {
        if (LinkedUp)
        {
            Node.GoverningBlock.Secondary(T);
        }
    }
}
