/// <summary>
/// Connected-type info for electric engines that adds nothing to ConnectedTypeInfo.
/// </summary>
public class ElectricEngineConnectedTypeInfo : ConnectedTypeInfo
{
}
