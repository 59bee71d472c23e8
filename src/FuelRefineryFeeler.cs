/// <summary>
/// Our feeler.
/// </summary>
public class FuelRefineryFeeler : GenericFeeler<FuelRefineryNode>
{
    /// <summary>
    /// Adds nothing to the base; it binds the generic feeler to refinery nodes.
    /// </summary>
    public FuelRefineryFeeler(FuelRefineryNode node) : base(node)
    {
    }
}
