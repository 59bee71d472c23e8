/// <summary>
/// Feeler for sail networks; it only passes its node to the generic base.
/// </summary>
public class SailFeeler : GenericFeeler<SailNode>
{
    public SailFeeler(SailNode node) : base(node)
    {
    }
}
