/// <summary>
/// Feeler that walks the exhaust pipes of an exhaust node.
/// </summary>
public class ExhaustFeeler : GenericFeeler<ExhaustNode>
{
	public ExhaustFeeler(ExhaustNode node)
		: base(node)
	{
	}
}
