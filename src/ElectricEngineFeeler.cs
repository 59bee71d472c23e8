
/// <summary>
/// Feeler for electric engine networks with no data beyond the base feeler.
/// </summary>
public class ElectricEngineFeeler : GenericFeeler<ElectricEngineNode>
{
	public ElectricEngineFeeler(ElectricEngineNode node) : base(node)
	{
	}
}
