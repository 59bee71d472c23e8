/// <summary>
/// Adds nothing to ConnectedTypeInfo and serves as the type argument for APS components.
/// </summary>
public class AdvCannonConnectedTypeInfo : ConnectedTypeInfo
{
    public AdvCannonConnectedTypeInfo()
    {
    }
}
