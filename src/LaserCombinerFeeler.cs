/// <summary>
/// Feeler for laser combiner nodes; it passes its node to GenericFeeler unchanged.
/// </summary>
public class LaserCombinerFeeler : GenericFeeler<LaserCombinerNode>
{
	public LaserCombinerFeeler(LaserCombinerNode node) : base(node)
	{
	}
}
