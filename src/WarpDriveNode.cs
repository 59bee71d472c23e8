
/// <summary>
/// Node whose feeler pass brackets the controller's recount: counters are reset before feelers
/// spread, and energy limits and lengths are recomputed afterwards.
/// </summary>
public class WarpDriveNode : GovernedNode <WarpDriveController>
{
	public WarpDriveNode (AllConstruct C, WarpDriveController B) : base (C, 1000, B)
	{
	}
	protected override void OnNodeDestroy ()
	{

	}

	public override void PriorToSendingOutFeelers ()
	{
		GoverningBlock.ResetForFeelers ();
	}

	public override void AfterSendingOutFeelers ()
	{
		GoverningBlock.UpdateAfterFeelers ();
		GoverningBlock.UpdateLengths ();
	}
}
