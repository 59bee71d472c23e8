/// <summary>
/// Contains information about the connected blocks.
/// </summary>
public class FuelRefineryConnectedTypeInfo : ConnectedTypeInfo
{
    /// <summary>
    /// Adds nothing to the base type; it exists to fill the refinery generic parameters.
    /// </summary>
    public FuelRefineryConnectedTypeInfo() : base()
    {
    }
}
