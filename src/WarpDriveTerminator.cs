
/// <summary>
/// Each terminator reached by a feeler adds one to RodLength.
/// </summary>
public class WarpDriveTerminator : WarpDriveComponent
{
	protected override int ConnectionType => 1;

	public override void FeelerFlowDown (WarpDriveFeeler feeler)
	{
		Node.GoverningBlock.RodLength += 1;
	}
}
