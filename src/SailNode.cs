/*
 * Per-sail node filled by a feeler pass. Dimensions and winches are reset before the pass,
 * components report positions during it, and afterwards the measured size is sent to the sail.
 */
using SeltaVel.Core.Types;

public class SailNode : GovernedNode<SailBlock>
{
    public float mastHeight;
    public float boomLength;
    public SailWinch mastWinch;
    public SailWinch boomWinch;
    public SailNode(AllConstruct C, SailBlock B) : base(C, 1000, B)
    {
    }
    protected override void OnNodeDestroy()
    {
    }

    public void ReportSailAttachment(Vector3i LP)
    {
        // The offset is turned into the governing block's frame, so y is the mast axis and both x
        // and z count toward boom length. For example, a rotated offset of (0,3,-2) gives mast 3
        // and boom 2.
        UnityEngine.Vector3 relativePos = LP - GoverningBlock.LocalPosition;
        relativePos = UnityEngine.Quaternion.Inverse(GoverningBlock.LocalRotation) * relativePos;
        mastHeight =  UnityEngine.Mathf.Max(mastHeight, UnityEngine.Mathf.Abs(relativePos.y));
        boomLength = UnityEngine.Mathf.Max(boomLength, UnityEngine.Mathf.Abs(relativePos.z));
        boomLength = UnityEngine.Mathf.Max(boomLength, UnityEngine.Mathf.Abs(relativePos.x));
    }

    public override void PriorToSendingOutFeelers()
    {
        mastWinch =  null;
        boomWinch =  null;
        // With no reports, the sail size stays (1, 0.5, 1).
        boomLength =  1f;
        mastHeight =  0.5f;
    }

    public override void AfterSendingOutFeelers()
    {
        GoverningBlock.sail.SetSailSize(new UnityEngine.Vector3(1,mastHeight, boomLength));
    }
}
