
/// <summary>
/// Each rod reached by a feeler adds two to RodLength.
/// </summary>
public class WarpDriveRod : WarpDriveComponent
{
	protected override int ConnectionType => 0;

	public override void FeelerFlowDown (WarpDriveFeeler feeler)
	{
		Node.GoverningBlock.RodLength += 2;
	}
}
