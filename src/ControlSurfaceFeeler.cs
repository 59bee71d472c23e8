/// <summary>
/// Feeler sent out from a control surface node, carrying that node.
/// </summary>
public class ControlSurfaceFeeler : GenericFeeler<ControlSurfaceNode>
{
	public ControlSurfaceFeeler(ControlSurfaceNode node)
		: base(node)
	{
	}
}
