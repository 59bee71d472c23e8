/*
 * A node wrapping one HelicopterSpinner block. It passes the before-feeler and after-feeler hooks
 * straight to that block and does nothing when destroyed.
 */
using SeltaVel.Ftd.Constructs;

public class HeliSpinnerNode : GovernedNode<HelicopterSpinner>
{
    public HeliSpinnerNode(AllConstruct C, HelicopterSpinner B) : base(C, 1000, B) { }

    protected override void OnNodeDestroy() { }

	public override void PriorToSendingOutFeelers()
	{
		GoverningBlock.PriorToSendingOutFeelers();
	}

	public override void AfterSendingOutFeelers()
	{
		GoverningBlock.AfterSendingOutFeelers();
	}
}
