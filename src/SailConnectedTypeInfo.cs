/// <summary>
/// Connection-info type for the sail network; it adds nothing to its base.
/// </summary>
public class SailConnectedTypeInfo : ConnectedTypeInfo
{
}
