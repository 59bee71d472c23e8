
/// <summary>
/// Feeler for warp drive networks with no data beyond the base feeler.
/// </summary>
public class WarpDriveFeeler : GenericFeeler<WarpDriveNode>
{
    public WarpDriveFeeler(WarpDriveNode node) : base(node)
    {
    }
}
