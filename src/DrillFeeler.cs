/// <summary>
/// Feeler type for drills that only passes its DrillNode through to GenericFeeler.
/// </summary>
public class DrillFeeler : GenericFeeler<DrillNode>
{
	public DrillFeeler(DrillNode node)
		: base(node)
	{
	}
}
