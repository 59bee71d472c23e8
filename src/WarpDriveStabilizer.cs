
/// <summary>
/// Each stabilizer reached adds two to the stabilizer count of the axis it faces along, checking x,
/// then y, else z.
/// </summary>
public class WarpDriveStabilizer : WarpDriveComponent
{
	protected override int ConnectionType => 2;

	protected override bool UseRodTooltip => false;

	public override void FeelerFlowDown (WarpDriveFeeler feeler)
	{
		if (LocalForward.x != 0)
			Node.GoverningBlock.XStabilizers += 2;
		else if (LocalForward.y != 0)
			Node.GoverningBlock.YStabilizers += 2;
		else
			Node.GoverningBlock.ZStabilizers += 2;
	}
}
